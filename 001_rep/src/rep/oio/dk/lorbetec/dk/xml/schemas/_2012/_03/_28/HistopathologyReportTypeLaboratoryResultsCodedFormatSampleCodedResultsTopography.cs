namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsTopography", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsTopography : EmessageEntity<HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsTopography> {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string textField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string commentField;
        
        [XmlElement(Order=0)]
        [DataMember()]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                if ((this.codeField != null)) {
                    if ((this.codeField.Equals(value) != true)) {
                        this.codeField = value;
                        this.OnPropertyChanged("Code");
                    }
                }
                else {
                    this.codeField = value;
                    this.OnPropertyChanged("Code");
                }
            }
        }
        
        [XmlElement(Order=1)]
        [DataMember()]
        public string Text {
            get {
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
        
        [XmlElement(Order=2)]
        [DataMember()]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                if ((this.commentField != null)) {
                    if ((this.commentField.Equals(value) != true)) {
                        this.commentField = value;
                        this.OnPropertyChanged("Comment");
                    }
                }
                else {
                    this.commentField = value;
                    this.OnPropertyChanged("Comment");
                }
            }
        }
    }
}
