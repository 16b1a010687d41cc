using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("Receiver", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable = false)]
    [DataContract(Name = "ReceiverType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class ReceiverType : EmessageEntity<ReceiverType>
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string eANIdentifierField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string identifierField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IdentifierCodeType identifierCodeField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string organisationNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string departmentNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string unitNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string streetNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string suburbNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string districtNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string postCodeIdentifierField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        [DataMember]
        public string EANIdentifier
        {
            get
            {
                return this.eANIdentifierField;
            }
            set
            {
                if ((this.eANIdentifierField != null))
                {
                    if ((this.eANIdentifierField.Equals(value) != true))
                    {
                        this.eANIdentifierField = value;
                        OnPropertyChanged("EANIdentifier");
                    }
                }
                else
                {
                    this.eANIdentifierField = value;
                    OnPropertyChanged("EANIdentifier");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        [DataMember]
        public string Identifier
        {
            get
            {
                return this.identifierField;
            }
            set
            {
                if ((this.identifierField != null))
                {
                    if ((this.identifierField.Equals(value) != true))
                    {
                        this.identifierField = value;
                        OnPropertyChanged("Identifier");
                    }
                }
                else
                {
                    this.identifierField = value;
                    OnPropertyChanged("Identifier");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        [DataMember]
        public IdentifierCodeType IdentifierCode
        {
            get
            {
                return this.identifierCodeField;
            }
            set
            {
                if ((this.identifierCodeField.Equals(value) != true))
                {
                    this.identifierCodeField = value;
                    OnPropertyChanged("IdentifierCode");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        [DataMember]
        public string OrganisationName
        {
            get
            {
                return this.organisationNameField;
            }
            set
            {
                if ((this.organisationNameField != null))
                {
                    if ((this.organisationNameField.Equals(value) != true))
                    {
                        this.organisationNameField = value;
                        OnPropertyChanged("OrganisationName");
                    }
                }
                else
                {
                    this.organisationNameField = value;
                    OnPropertyChanged("OrganisationName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        [DataMember]
        public string DepartmentName
        {
            get
            {
                return this.departmentNameField;
            }
            set
            {
                if ((this.departmentNameField != null))
                {
                    if ((this.departmentNameField.Equals(value) != true))
                    {
                        this.departmentNameField = value;
                        OnPropertyChanged("DepartmentName");
                    }
                }
                else
                {
                    this.departmentNameField = value;
                    OnPropertyChanged("DepartmentName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        [DataMember]
        public string UnitName
        {
            get
            {
                return this.unitNameField;
            }
            set
            {
                if ((this.unitNameField != null))
                {
                    if ((this.unitNameField.Equals(value) != true))
                    {
                        this.unitNameField = value;
                        OnPropertyChanged("UnitName");
                    }
                }
                else
                {
                    this.unitNameField = value;
                    OnPropertyChanged("UnitName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        [DataMember]
        public string StreetName
        {
            get
            {
                return this.streetNameField;
            }
            set
            {
                if ((this.streetNameField != null))
                {
                    if ((this.streetNameField.Equals(value) != true))
                    {
                        this.streetNameField = value;
                        OnPropertyChanged("StreetName");
                    }
                }
                else
                {
                    this.streetNameField = value;
                    OnPropertyChanged("StreetName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        [DataMember]
        public string SuburbName
        {
            get
            {
                return this.suburbNameField;
            }
            set
            {
                if ((this.suburbNameField != null))
                {
                    if ((this.suburbNameField.Equals(value) != true))
                    {
                        this.suburbNameField = value;
                        OnPropertyChanged("SuburbName");
                    }
                }
                else
                {
                    this.suburbNameField = value;
                    OnPropertyChanged("SuburbName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
        [DataMember]
        public string DistrictName
        {
            get
            {
                return this.districtNameField;
            }
            set
            {
                if ((this.districtNameField != null))
                {
                    if ((this.districtNameField.Equals(value) != true))
                    {
                        this.districtNameField = value;
                        OnPropertyChanged("DistrictName");
                    }
                }
                else
                {
                    this.districtNameField = value;
                    OnPropertyChanged("DistrictName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
        [DataMember]
        public string PostCodeIdentifier
        {
            get
            {
                return this.postCodeIdentifierField;
            }
            set
            {
                if ((this.postCodeIdentifierField != null))
                {
                    if ((this.postCodeIdentifierField.Equals(value) != true))
                    {
                        this.postCodeIdentifierField = value;
                        OnPropertyChanged("PostCodeIdentifier");
                    }
                }
                else
                {
                    this.postCodeIdentifierField = value;
                    OnPropertyChanged("PostCodeIdentifier");
                }
            }
        }
    }
}
