namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsGeneralResultInformation", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportTypeLaboratoryResultsGeneralResultInformation : EmessageEntity<HistopathologyReportTypeLaboratoryResultsGeneralResultInformation> {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsGeneralResultInformationResultStatusCode resultStatusCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private DateTimeType resultsDateTimeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string laboratoryInternalProductionIdentifierField;
        
        [XmlElement(Order=0)]
        [DataMember()]
        public HistopathologyReportTypeLaboratoryResultsGeneralResultInformationResultStatusCode ResultStatusCode {
            get {
                return this.resultStatusCodeField;
            }
            set {
                if ((this.resultStatusCodeField.Equals(value) != true)) {
                    this.resultStatusCodeField = value;
                    this.OnPropertyChanged("ResultStatusCode");
                }
            }
        }
        
        [XmlElement(Order=1)]
        [DataMember()]
        public DateTimeType ResultsDateTime {
            get {
                if ((this.resultsDateTimeField == null)) {
                    this.resultsDateTimeField = new DateTimeType();
                }
                return this.resultsDateTimeField;
            }
            set {
                if ((this.resultsDateTimeField != null)) {
                    if ((this.resultsDateTimeField.Equals(value) != true)) {
                        this.resultsDateTimeField = value;
                        this.OnPropertyChanged("ResultsDateTime");
                    }
                }
                else {
                    this.resultsDateTimeField = value;
                    this.OnPropertyChanged("ResultsDateTime");
                }
            }
        }
        
        [XmlElement(Order=2)]
        [DataMember()]
        public string LaboratoryInternalProductionIdentifier {
            get {
                return this.laboratoryInternalProductionIdentifierField;
            }
            set {
                if ((this.laboratoryInternalProductionIdentifierField != null)) {
                    if ((this.laboratoryInternalProductionIdentifierField.Equals(value) != true)) {
                        this.laboratoryInternalProductionIdentifierField = value;
                        this.OnPropertyChanged("LaboratoryInternalProductionIdentifier");
                    }
                }
                else {
                    this.laboratoryInternalProductionIdentifierField = value;
                    this.OnPropertyChanged("LaboratoryInternalProductionIdentifier");
                }
            }
        }
    }
}
