namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("HistopathologyReport", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable = false)]
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistopathologyReportType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportType : EmessageEntity<HistopathologyReportType> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportLetterType letterField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportSenderType senderField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportReceiverType receiverField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportCCReceiverType cCReceiverField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportPatientType patientField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportRelativeType relativeField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportTypeRequisitionInformation requisitionInformationField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResults laboratoryResultsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportLetterType Letter {
            get {
                if ((this.letterField == null)) {
                    this.letterField = new HistopathologyReportLetterType();
                }
                return this.letterField;
            }
            set {
                if ((this.letterField == null) || (this.letterField.Equals(value) != true)) {
                    this.letterField = value;
                    this.OnPropertyChanged("Letter");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportSenderType Sender {
            get {
                if ((this.senderField == null)) {
                    this.senderField = new HistopathologyReportSenderType();
                }
                return this.senderField;
            }
            set {
                if ((this.senderField == null) || (this.senderField.Equals(value) != true)) {
                    this.senderField = value;
                    this.OnPropertyChanged("Sender");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportReceiverType Receiver {
            get {
                if ((this.receiverField == null)) {
                    this.receiverField = new HistopathologyReportReceiverType();
                }
                return this.receiverField;
            }
            set {
                if ((this.receiverField == null) || (this.receiverField.Equals(value) != true)) {
                    this.receiverField = value;
                    this.OnPropertyChanged("Receiver");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportCCReceiverType CCReceiver {
            get {
                if ((this.cCReceiverField == null)) {
                    this.cCReceiverField = new HistopathologyReportCCReceiverType();
                }
                return this.cCReceiverField;
            }
            set {
                if ((this.cCReceiverField == null) || (this.cCReceiverField.Equals(value) != true)) {
                    this.cCReceiverField = value;
                    this.OnPropertyChanged("CCReceiver");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportPatientType Patient {
            get {
                if ((this.patientField == null)) {
                    this.patientField = new HistopathologyReportPatientType();
                }
                return this.patientField;
            }
            set {
                if ((this.patientField == null) || (this.patientField.Equals(value) != true)) {
                    this.patientField = value;
                    this.OnPropertyChanged("Patient");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportRelativeType Relative {
            get {
                if ((this.relativeField == null)) {
                    this.relativeField = new HistopathologyReportRelativeType();
                }
                return this.relativeField;
            }
            set {
                if ((this.relativeField == null) || (this.relativeField.Equals(value) != true)) {
                    this.relativeField = value;
                    this.OnPropertyChanged("Relative");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportTypeRequisitionInformation RequisitionInformation {
            get {
                if ((this.requisitionInformationField == null)) {
                    this.requisitionInformationField = new HistopathologyReportTypeRequisitionInformation();
                }
                return this.requisitionInformationField;
            }
            set {
                if ((this.requisitionInformationField == null) || (this.requisitionInformationField.Equals(value) != true)) {
                    this.requisitionInformationField = value;
                    this.OnPropertyChanged("RequisitionInformation");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportTypeLaboratoryResults LaboratoryResults {
            get {
                if ((this.laboratoryResultsField == null)) {
                    this.laboratoryResultsField = new HistopathologyReportTypeLaboratoryResults();
                }
                return this.laboratoryResultsField;
            }
            set {
                if ((this.laboratoryResultsField == null) || (this.laboratoryResultsField.Equals(value) != true)) {
                    this.laboratoryResultsField = value;
                    this.OnPropertyChanged("LaboratoryResults");
                }
            }
        }
    }
}
