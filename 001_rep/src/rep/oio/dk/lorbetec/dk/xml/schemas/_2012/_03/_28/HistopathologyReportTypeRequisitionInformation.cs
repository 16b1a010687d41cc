namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContractAttribute(Name="HistopathologyReportTypeRequisitionInformation", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportTypeRequisitionInformation : EmessageEntity<HistopathologyReportTypeRequisitionInformation> {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string requestersRequisitionIdentifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string receiversRequisitionIdentifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private DateTimeType samplingDateTimeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private DateTimeType sampleReceivedDateTimeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private BreakableText clinicalInformationField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private BreakableText commentsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.Collections.Generic.List<Reference> referenceField;
        
        [XmlElement(Order=0)]
        [DataMember()]
        public string RequestersRequisitionIdentifier {
            get {
                return this.requestersRequisitionIdentifierField;
            }
            set {
                if ((this.requestersRequisitionIdentifierField != null)) {
                    if ((this.requestersRequisitionIdentifierField.Equals(value) != true)) {
                        this.requestersRequisitionIdentifierField = value;
                        this.OnPropertyChanged("RequestersRequisitionIdentifier");
                    }
                }
                else {
                    this.requestersRequisitionIdentifierField = value;
                    this.OnPropertyChanged("RequestersRequisitionIdentifier");
                }
            }
        }
        
        [XmlElement(Order=1)]
        [DataMember()]
        public string ReceiversRequisitionIdentifier {
            get {
                return this.receiversRequisitionIdentifierField;
            }
            set {
                if ((this.receiversRequisitionIdentifierField != null)) {
                    if ((this.receiversRequisitionIdentifierField.Equals(value) != true)) {
                        this.receiversRequisitionIdentifierField = value;
                        this.OnPropertyChanged("ReceiversRequisitionIdentifier");
                    }
                }
                else {
                    this.receiversRequisitionIdentifierField = value;
                    this.OnPropertyChanged("ReceiversRequisitionIdentifier");
                }
            }
        }
        
        [XmlElement(Order=2)]
        [DataMember()]
        public DateTimeType SamplingDateTime {
            get {
                if ((this.samplingDateTimeField == null)) {
                    this.samplingDateTimeField = new DateTimeType();
                }
                return this.samplingDateTimeField;
            }
            set {
                if ((this.samplingDateTimeField != null)) {
                    if ((this.samplingDateTimeField.Equals(value) != true)) {
                        this.samplingDateTimeField = value;
                        this.OnPropertyChanged("SamplingDateTime");
                    }
                }
                else {
                    this.samplingDateTimeField = value;
                    this.OnPropertyChanged("SamplingDateTime");
                }
            }
        }
        
        [XmlElement(Order=3)]
        [DataMember()]
        public DateTimeType SampleReceivedDateTime {
            get {
                if ((this.sampleReceivedDateTimeField == null)) {
                    this.sampleReceivedDateTimeField = new DateTimeType();
                }
                return this.sampleReceivedDateTimeField;
            }
            set {
                if ((this.sampleReceivedDateTimeField != null)) {
                    if ((this.sampleReceivedDateTimeField.Equals(value) != true)) {
                        this.sampleReceivedDateTimeField = value;
                        this.OnPropertyChanged("SampleReceivedDateTime");
                    }
                }
                else {
                    this.sampleReceivedDateTimeField = value;
                    this.OnPropertyChanged("SampleReceivedDateTime");
                }
            }
        }
        
        [XmlElement(Order=4)]
        [DataMember()]
        public BreakableText ClinicalInformation {
            get {
                if ((this.clinicalInformationField == null)) {
                    this.clinicalInformationField = new BreakableText();
                }
                return this.clinicalInformationField;
            }
            set {
                if ((this.clinicalInformationField != null)) {
                    if ((this.clinicalInformationField.Equals(value) != true)) {
                        this.clinicalInformationField = value;
                        this.OnPropertyChanged("ClinicalInformation");
                    }
                }
                else {
                    this.clinicalInformationField = value;
                    this.OnPropertyChanged("ClinicalInformation");
                }
            }
        }
        
        [XmlElement(Order=5)]
        [DataMember()]
        public BreakableText Comments {
            get {
                if ((this.commentsField == null)) {
                    this.commentsField = new BreakableText();
                }
                return this.commentsField;
            }
            set {
                if ((this.commentsField != null)) {
                    if ((this.commentsField.Equals(value) != true)) {
                        this.commentsField = value;
                        this.OnPropertyChanged("Comments");
                    }
                }
                else {
                    this.commentsField = value;
                    this.OnPropertyChanged("Comments");
                }
            }
        }
        
        [XmlElement("Reference", Order=6)]
        [DataMember()]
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
