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
    [System.Xml.Serialization.XmlRootAttribute("Patient", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable = false)]
    [DataContract(Name = "PatientType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class PatientType : EmessageEntity<PatientType>
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string itemField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ItemChoiceType itemElementNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string personSurnameNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string personGivenNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string streetNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string suburbNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string districtNameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string postCodeIdentifierField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string occupancyTextField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private EpisodeOfCareStatusCode01Type episodeOfCareStatusCodeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AlternativeIdentifier", typeof(string), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("CivilRegistrationNumber", typeof(string), Order = 0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        [DataMember]
        public string Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                if ((this.itemField != null))
                {
                    if ((this.itemField.Equals(value) != true))
                    {
                        this.itemField = value;
                        OnPropertyChanged("Item");
                    }
                }
                else
                {
                    this.itemField = value;
                    OnPropertyChanged("Item");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember]
        public ItemChoiceType ItemElementName
        {
            get
            {
                return this.itemElementNameField;
            }
            set
            {
                if ((this.itemElementNameField.Equals(value) != true))
                {
                    this.itemElementNameField = value;
                    OnPropertyChanged("ItemElementName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        [DataMember]
        public string PersonSurnameName
        {
            get
            {
                return this.personSurnameNameField;
            }
            set
            {
                if ((this.personSurnameNameField != null))
                {
                    if ((this.personSurnameNameField.Equals(value) != true))
                    {
                        this.personSurnameNameField = value;
                        OnPropertyChanged("PersonSurnameName");
                    }
                }
                else
                {
                    this.personSurnameNameField = value;
                    OnPropertyChanged("PersonSurnameName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        [DataMember]
        public string PersonGivenName
        {
            get
            {
                return this.personGivenNameField;
            }
            set
            {
                if ((this.personGivenNameField != null))
                {
                    if ((this.personGivenNameField.Equals(value) != true))
                    {
                        this.personGivenNameField = value;
                        OnPropertyChanged("PersonGivenName");
                    }
                }
                else
                {
                    this.personGivenNameField = value;
                    OnPropertyChanged("PersonGivenName");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
        [DataMember]
        public string OccupancyText
        {
            get
            {
                return this.occupancyTextField;
            }
            set
            {
                if ((this.occupancyTextField != null))
                {
                    if ((this.occupancyTextField.Equals(value) != true))
                    {
                        this.occupancyTextField = value;
                        OnPropertyChanged("OccupancyText");
                    }
                }
                else
                {
                    this.occupancyTextField = value;
                    OnPropertyChanged("OccupancyText");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
        [DataMember]
        public EpisodeOfCareStatusCode01Type EpisodeOfCareStatusCode
        {
            get
            {
                return this.episodeOfCareStatusCodeField;
            }
            set
            {
                if ((this.episodeOfCareStatusCodeField.Equals(value) != true))
                {
                    this.episodeOfCareStatusCodeField = value;
                    OnPropertyChanged("EpisodeOfCareStatusCode");
                }
            }
        }
    }
}
