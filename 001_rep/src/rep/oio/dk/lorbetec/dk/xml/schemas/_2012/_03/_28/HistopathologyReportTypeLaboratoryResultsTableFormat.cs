namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsTableFormat", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportTypeLaboratoryResultsTableFormat : EmessageEntity<HistopathologyReportTypeLaboratoryResultsTableFormat> {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string resultHeadlineField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string tableResultField;
        
        [XmlElement(Order=0)]
        [DataMember()]
        public string ResultHeadline {
            get {
                return this.resultHeadlineField;
            }
            set {
                if ((this.resultHeadlineField != null)) {
                    if ((this.resultHeadlineField.Equals(value) != true)) {
                        this.resultHeadlineField = value;
                        this.OnPropertyChanged("ResultHeadline");
                    }
                }
                else {
                    this.resultHeadlineField = value;
                    this.OnPropertyChanged("ResultHeadline");
                }
            }
        }
        
        [XmlElement(Order=1)]
        [DataMember()]
        public string TableResult {
            get {
                return this.tableResultField;
            }
            set {
                if ((this.tableResultField != null)) {
                    if ((this.tableResultField.Equals(value) != true)) {
                        this.tableResultField = value;
                        this.OnPropertyChanged("TableResult");
                    }
                }
                else {
                    this.tableResultField = value;
                    this.OnPropertyChanged("TableResult");
                }
            }
        }
    }
}
