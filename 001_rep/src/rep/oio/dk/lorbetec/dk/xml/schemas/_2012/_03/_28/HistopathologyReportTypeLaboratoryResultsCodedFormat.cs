namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsCodedFormat", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportTypeLaboratoryResultsCodedFormat : EmessageEntity<HistopathologyReportTypeLaboratoryResultsCodedFormat> {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string diagnosisHeadlineField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsCodedFormatSample> sampleField;
        
        [XmlElement(Order=0)]
        [DataMember()]
        public string DiagnosisHeadline {
            get {
                return this.diagnosisHeadlineField;
            }
            set {
                if ((this.diagnosisHeadlineField != null)) {
                    if ((this.diagnosisHeadlineField.Equals(value) != true)) {
                        this.diagnosisHeadlineField = value;
                        this.OnPropertyChanged("DiagnosisHeadline");
                    }
                }
                else {
                    this.diagnosisHeadlineField = value;
                    this.OnPropertyChanged("DiagnosisHeadline");
                }
            }
        }
        
        [XmlElement("Sample", Order=1)]
        [DataMember()]
        public System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsCodedFormatSample> Sample {
            get {
                if ((this.sampleField == null)) {
                    this.sampleField = new System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsCodedFormatSample>();
                }
                return this.sampleField;
            }
            set {
                if ((this.sampleField != null)) {
                    if ((this.sampleField.Equals(value) != true)) {
                        this.sampleField = value;
                        this.OnPropertyChanged("Sample");
                    }
                }
                else {
                    this.sampleField = value;
                    this.OnPropertyChanged("Sample");
                }
            }
        }
    }
}
