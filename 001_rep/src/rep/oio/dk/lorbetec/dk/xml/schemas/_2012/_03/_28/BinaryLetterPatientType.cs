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
    [DataContract(Name="BinaryLetterPatientType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BinaryLetterPatientType : EmessageEntity<BinaryLetterPatientType> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string itemField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ItemChoiceType2 itemElementNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string personSurnameNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string personGivenNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AlternativeIdentifier", typeof(string), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CivilRegistrationNumber", typeof(string), Order=0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        [DataMember]
        public string Item {
            get {
                return this.itemField;
            }
            set {
                if ((this.itemField != null)) {
                    if ((this.itemField.Equals(value) != true)) {
                        this.itemField = value;
                        this.OnPropertyChanged("Item");
                    }
                }
                else {
                    this.itemField = value;
                    this.OnPropertyChanged("Item");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMember]
        public ItemChoiceType2 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                if ((this.itemElementNameField.Equals(value) != true)) {
                    this.itemElementNameField = value;
                    this.OnPropertyChanged("ItemElementName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [DataMember]
        public string PersonSurnameName {
            get {
                return this.personSurnameNameField;
            }
            set {
                if ((this.personSurnameNameField != null)) {
                    if ((this.personSurnameNameField.Equals(value) != true)) {
                        this.personSurnameNameField = value;
                        this.OnPropertyChanged("PersonSurnameName");
                    }
                }
                else {
                    this.personSurnameNameField = value;
                    this.OnPropertyChanged("PersonSurnameName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [DataMember]
        public string PersonGivenName {
            get {
                return this.personGivenNameField;
            }
            set {
                if ((this.personGivenNameField != null)) {
                    if ((this.personGivenNameField.Equals(value) != true)) {
                        this.personGivenNameField = value;
                        this.OnPropertyChanged("PersonGivenName");
                    }
                }
                else {
                    this.personGivenNameField = value;
                    this.OnPropertyChanged("PersonGivenName");
                }
            }
        }
    }
}
