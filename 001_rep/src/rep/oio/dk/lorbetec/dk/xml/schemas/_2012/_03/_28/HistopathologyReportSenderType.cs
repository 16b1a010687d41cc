namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistopathologyReportSenderType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportSenderType : EmessageEntity<HistopathologyReportSenderType> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string eANIdentifierField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string identifierField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private IdentifierCodeType identifierCodeField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string organisationNameField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string departmentNameField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string unitNameField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private MedicalSpecialityCodeType medicalSpecialityCodeField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool medicalSpecialityCodeFieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportSenderTypeExaminator examinatorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EANIdentifier {
            get {
                return this.eANIdentifierField;
            }
            set {
                if ((this.eANIdentifierField == null) || (this.eANIdentifierField.Equals(value) != true)) {
                    this.eANIdentifierField = value;
                    this.OnPropertyChanged("EANIdentifier");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Identifier {
            get {
                return this.identifierField;
            }
            set {
                if ((this.identifierField == null) || (this.identifierField.Equals(value) != true)) {
                    this.identifierField = value;
                    this.OnPropertyChanged("Identifier");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IdentifierCodeType IdentifierCode {
            get {
                return this.identifierCodeField;
            }
            set {
                if ((this.identifierCodeField.Equals(value) != true)) {
                    this.identifierCodeField = value;
                    this.OnPropertyChanged("IdentifierCode");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OrganisationName {
            get {
                return this.organisationNameField;
            }
            set {
                if ((this.organisationNameField == null) || (this.organisationNameField.Equals(value) != true)) {
                    this.organisationNameField = value;
                    this.OnPropertyChanged("OrganisationName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DepartmentName {
            get {
                return this.departmentNameField;
            }
            set {
                if ((this.departmentNameField == null) || (this.departmentNameField.Equals(value) != true)) {
                    this.departmentNameField = value;
                    this.OnPropertyChanged("DepartmentName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UnitName {
            get {
                return this.unitNameField;
            }
            set {
                if ((this.unitNameField == null) || (this.unitNameField.Equals(value) != true)) {
                    this.unitNameField = value;
                    this.OnPropertyChanged("UnitName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MedicalSpecialityCodeType MedicalSpecialityCode {
            get {
                return this.medicalSpecialityCodeField;
            }
            set {
                if ((this.medicalSpecialityCodeField.Equals(value) != true)) {
                    this.medicalSpecialityCodeField = value;
                    this.OnPropertyChanged("MedicalSpecialityCode");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MedicalSpecialityCodeSpecified {
            get {
                return this.medicalSpecialityCodeFieldSpecified;
            }
            set {
                if ((this.medicalSpecialityCodeFieldSpecified.Equals(value) != true)) {
                    this.medicalSpecialityCodeFieldSpecified = value;
                    this.OnPropertyChanged("MedicalSpecialityCodeSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportSenderTypeExaminator Examinator {
            get {
                if ((this.examinatorField == null)) {
                    this.examinatorField = new HistopathologyReportSenderTypeExaminator();
                }
                return this.examinatorField;
            }
            set {
                if ((this.examinatorField == null) || (this.examinatorField.Equals(value) != true)) {
                    this.examinatorField = value;
                    this.OnPropertyChanged("Examinator");
                }
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistopathologyReportSenderTypeExaminator", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportSenderTypeExaminator : EmessageEntity<HistopathologyReportSenderTypeExaminator> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string personInitialsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PersonInitials {
            get {
                return this.personInitialsField;
            }
            set {
                if ((this.personInitialsField == null) || (this.personInitialsField.Equals(value) != true)) {
                    this.personInitialsField = value;
                    this.OnPropertyChanged("PersonInitials");
                }
            }
        }
    }
}
