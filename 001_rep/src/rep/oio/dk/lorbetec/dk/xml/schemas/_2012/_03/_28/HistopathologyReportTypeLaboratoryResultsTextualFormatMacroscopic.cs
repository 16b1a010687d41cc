namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsTextualFormatMacroscopic", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HistopathologyReportTypeLaboratoryResultsTextualFormatMacroscopic : EmessageEntity<HistopathologyReportTypeLaboratoryResultsTextualFormatMacroscopic> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string headlineField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private FormattedTextType textField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<Reference> referenceField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Headline {
            get {
                return this.headlineField;
            }
            set {
                if ((this.headlineField != null)) {
                    if ((this.headlineField.Equals(value) != true)) {
                        this.headlineField = value;
                        this.OnPropertyChanged("Headline");
                    }
                }
                else {
                    this.headlineField = value;
                    this.OnPropertyChanged("Headline");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FormattedTextType Text {
            get {
                if ((this.textField == null)) {
                    this.textField = new FormattedTextType();
                }
                return this.textField;
            }
            set {
                if ((this.textField != null)) {
                    if ((this.textField.Equals(value) != true)) {
                        this.textField = value;
                        this.OnPropertyChanged("Text");
                    }
                }
                else {
                    this.textField = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Reference", Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Reference> Reference {
            get {
                if ((this.referenceField == null)) {
                    this.referenceField = new System.Collections.Generic.List<Reference>();
                }
                return this.referenceField;
            }
            set {
                if ((this.referenceField != null)) {
                    if ((this.referenceField.Equals(value) != true)) {
                        this.referenceField = value;
                        this.OnPropertyChanged("Reference");
                    }
                }
                else {
                    this.referenceField = value;
                    this.OnPropertyChanged("Reference");
                }
            }
        }
    }
}
