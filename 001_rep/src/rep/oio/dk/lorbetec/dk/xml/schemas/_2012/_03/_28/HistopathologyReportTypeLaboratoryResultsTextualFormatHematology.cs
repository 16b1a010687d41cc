namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsTextualFormatHematology", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HistopathologyReportTypeLaboratoryResultsTextualFormatHematology : EmessageEntity<HistopathologyReportTypeLaboratoryResultsTextualFormatHematology> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string headlineField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyLabels labelsField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyResult> resultField;
        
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
        public HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyLabels Labels {
            get {
                if ((this.labelsField == null)) {
                    this.labelsField = new HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyLabels();
                }
                return this.labelsField;
            }
            set {
                if ((this.labelsField != null)) {
                    if ((this.labelsField.Equals(value) != true)) {
                        this.labelsField = value;
                        this.OnPropertyChanged("Labels");
                    }
                }
                else {
                    this.labelsField = value;
                    this.OnPropertyChanged("Labels");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Result", Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyResult> Result {
            get {
                if ((this.resultField == null)) {
                    this.resultField = new System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyResult>();
                }
                return this.resultField;
            }
            set {
                if ((this.resultField != null)) {
                    if ((this.resultField.Equals(value) != true)) {
                        this.resultField = value;
                        this.OnPropertyChanged("Result");
                    }
                }
                else {
                    this.resultField = value;
                    this.OnPropertyChanged("Result");
                }
            }
        }
    }
}
