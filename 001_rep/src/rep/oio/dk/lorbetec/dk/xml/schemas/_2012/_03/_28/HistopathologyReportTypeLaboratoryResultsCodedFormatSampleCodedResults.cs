namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResults", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResults : EmessageEntity<HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResults> {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string headlineField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsTopography topographyField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsResult> resultField;
        
        [XmlElement(Order=0)]
        [DataMember()]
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
        
        [XmlElement(Order=1)]
        [DataMember()]
        public HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsTopography Topography {
            get {
                if ((this.topographyField == null)) {
                    this.topographyField = new HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsTopography();
                }
                return this.topographyField;
            }
            set {
                if ((this.topographyField != null)) {
                    if ((this.topographyField.Equals(value) != true)) {
                        this.topographyField = value;
                        this.OnPropertyChanged("Topography");
                    }
                }
                else {
                    this.topographyField = value;
                    this.OnPropertyChanged("Topography");
                }
            }
        }
        
        [XmlElement("Result", Order=2)]
        [DataMember()]
        public System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsResult> Result {
            get {
                if ((this.resultField == null)) {
                    this.resultField = new System.Collections.Generic.List<HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResultsResult>();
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
