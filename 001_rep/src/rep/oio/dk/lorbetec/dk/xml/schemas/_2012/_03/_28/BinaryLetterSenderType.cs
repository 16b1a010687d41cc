namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Runtime.Serialization;
    using global::oio.lorbetec.plo._2009._12._31;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContract(Name="BinaryLetterSenderType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BinaryLetterSenderType : EmessageEntity<BinaryLetterSenderType> {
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
        private string streetNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string suburbNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string districtNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string postCodeIdentifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string telephoneSubscriberIdentifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private MedicalSpecialityCodeType medicalSpecialityCodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [DataMember]
        public string EANIdentifier {
            get {
                return this.eANIdentifierField;
            }
            set {
                if ((this.eANIdentifierField != null)) {
                    if ((this.eANIdentifierField.Equals(value) != true)) {
                        this.eANIdentifierField = value;
                        this.OnPropertyChanged("EANIdentifier");
                    }
                }
                else {
                    this.eANIdentifierField = value;
                    this.OnPropertyChanged("EANIdentifier");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [DataMember]
        public string Identifier {
            get {
                return this.identifierField;
            }
            set {
                if ((this.identifierField != null)) {
                    if ((this.identifierField.Equals(value) != true)) {
                        this.identifierField = value;
                        this.OnPropertyChanged("Identifier");
                    }
                }
                else {
                    this.identifierField = value;
                    this.OnPropertyChanged("Identifier");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [DataMember]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [DataMember]
        public string OrganisationName {
            get {
                return this.organisationNameField;
            }
            set {
                if ((this.organisationNameField != null)) {
                    if ((this.organisationNameField.Equals(value) != true)) {
                        this.organisationNameField = value;
                        this.OnPropertyChanged("OrganisationName");
                    }
                }
                else {
                    this.organisationNameField = value;
                    this.OnPropertyChanged("OrganisationName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [DataMember]
        public string DepartmentName {
            get {
                return this.departmentNameField;
            }
            set {
                if ((this.departmentNameField != null)) {
                    if ((this.departmentNameField.Equals(value) != true)) {
                        this.departmentNameField = value;
                        this.OnPropertyChanged("DepartmentName");
                    }
                }
                else {
                    this.departmentNameField = value;
                    this.OnPropertyChanged("DepartmentName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [DataMember]
        public string UnitName {
            get {
                return this.unitNameField;
            }
            set {
                if ((this.unitNameField != null)) {
                    if ((this.unitNameField.Equals(value) != true)) {
                        this.unitNameField = value;
                        this.OnPropertyChanged("UnitName");
                    }
                }
                else {
                    this.unitNameField = value;
                    this.OnPropertyChanged("UnitName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [DataMember]
        public string StreetName {
            get {
                return this.streetNameField;
            }
            set {
                if ((this.streetNameField != null)) {
                    if ((this.streetNameField.Equals(value) != true)) {
                        this.streetNameField = value;
                        this.OnPropertyChanged("StreetName");
                    }
                }
                else {
                    this.streetNameField = value;
                    this.OnPropertyChanged("StreetName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [DataMember]
        public string SuburbName {
            get {
                return this.suburbNameField;
            }
            set {
                if ((this.suburbNameField != null)) {
                    if ((this.suburbNameField.Equals(value) != true)) {
                        this.suburbNameField = value;
                        this.OnPropertyChanged("SuburbName");
                    }
                }
                else {
                    this.suburbNameField = value;
                    this.OnPropertyChanged("SuburbName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [DataMember]
        public string DistrictName {
            get {
                return this.districtNameField;
            }
            set {
                if ((this.districtNameField != null)) {
                    if ((this.districtNameField.Equals(value) != true)) {
                        this.districtNameField = value;
                        this.OnPropertyChanged("DistrictName");
                    }
                }
                else {
                    this.districtNameField = value;
                    this.OnPropertyChanged("DistrictName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [DataMember]
        public string PostCodeIdentifier {
            get {
                return this.postCodeIdentifierField;
            }
            set {
                if ((this.postCodeIdentifierField != null)) {
                    if ((this.postCodeIdentifierField.Equals(value) != true)) {
                        this.postCodeIdentifierField = value;
                        this.OnPropertyChanged("PostCodeIdentifier");
                    }
                }
                else {
                    this.postCodeIdentifierField = value;
                    this.OnPropertyChanged("PostCodeIdentifier");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [DataMember]
        public string TelephoneSubscriberIdentifier {
            get {
                return this.telephoneSubscriberIdentifierField;
            }
            set {
                if ((this.telephoneSubscriberIdentifierField != null)) {
                    if ((this.telephoneSubscriberIdentifierField.Equals(value) != true)) {
                        this.telephoneSubscriberIdentifierField = value;
                        this.OnPropertyChanged("TelephoneSubscriberIdentifier");
                    }
                }
                else {
                    this.telephoneSubscriberIdentifierField = value;
                    this.OnPropertyChanged("TelephoneSubscriberIdentifier");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [DataMember]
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
    }
}
