namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsCodedFormatSample", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportTypeLaboratoryResultsCodedFormatSample : EmessageEntity<HistopathologyReportTypeLaboratoryResultsCodedFormatSample> {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string requesterSampleIdentifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string laboratoryInternalSampleIdentifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string materialDescriptionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResults codedResultsField;
        
        [XmlElement(Order=0)]
        [DataMember()]
        public string RequesterSampleIdentifier {
            get {
                return this.requesterSampleIdentifierField;
            }
            set {
                if ((this.requesterSampleIdentifierField != null)) {
                    if ((this.requesterSampleIdentifierField.Equals(value) != true)) {
                        this.requesterSampleIdentifierField = value;
                        this.OnPropertyChanged("RequesterSampleIdentifier");
                    }
                }
                else {
                    this.requesterSampleIdentifierField = value;
                    this.OnPropertyChanged("RequesterSampleIdentifier");
                }
            }
        }
        
        [XmlElement(Order=1)]
        [DataMember()]
        public string LaboratoryInternalSampleIdentifier {
            get {
                return this.laboratoryInternalSampleIdentifierField;
            }
            set {
                if ((this.laboratoryInternalSampleIdentifierField != null)) {
                    if ((this.laboratoryInternalSampleIdentifierField.Equals(value) != true)) {
                        this.laboratoryInternalSampleIdentifierField = value;
                        this.OnPropertyChanged("LaboratoryInternalSampleIdentifier");
                    }
                }
                else {
                    this.laboratoryInternalSampleIdentifierField = value;
                    this.OnPropertyChanged("LaboratoryInternalSampleIdentifier");
                }
            }
        }
        
        [XmlElement(Order=2)]
        [DataMember()]
        public string MaterialDescription {
            get {
                return this.materialDescriptionField;
            }
            set {
                if ((this.materialDescriptionField != null)) {
                    if ((this.materialDescriptionField.Equals(value) != true)) {
                        this.materialDescriptionField = value;
                        this.OnPropertyChanged("MaterialDescription");
                    }
                }
                else {
                    this.materialDescriptionField = value;
                    this.OnPropertyChanged("MaterialDescription");
                }
            }
        }
        
        [XmlElement(Order=3)]
        [DataMember()]
        public HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResults CodedResults {
            get {
                if ((this.codedResultsField == null)) {
                    this.codedResultsField = new HistopathologyReportTypeLaboratoryResultsCodedFormatSampleCodedResults();
                }
                return this.codedResultsField;
            }
            set {
                if ((this.codedResultsField != null)) {
                    if ((this.codedResultsField.Equals(value) != true)) {
                        this.codedResultsField = value;
                        this.OnPropertyChanged("CodedResults");
                    }
                }
                else {
                    this.codedResultsField = value;
                    this.OnPropertyChanged("CodedResults");
                }
            }
        }
    }
}
