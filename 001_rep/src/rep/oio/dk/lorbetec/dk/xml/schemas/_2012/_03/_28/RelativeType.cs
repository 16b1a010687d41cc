namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("Relative", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="RelativeType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class RelativeType : EmessageEntity<RelativeType> {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private RelationCodeType relationCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string personIdentifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string personSurnameNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string personGivenNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string streetNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string suburbNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string districtNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string postCodeIdentifierField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RelationCodeType RelationCode {
            get {
                return this.relationCodeField;
            }
            set {
                if ((this.relationCodeField.Equals(value) != true)) {
                    this.relationCodeField = value;
                    this.OnPropertyChanged("RelationCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PersonIdentifier {
            get {
                return this.personIdentifierField;
            }
            set {
                if ((this.personIdentifierField == null) || (this.personIdentifierField.Equals(value) != true)) {
                    this.personIdentifierField = value;
                    this.OnPropertyChanged("PersonIdentifier");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PersonSurnameName {
            get {
                return this.personSurnameNameField;
            }
            set {
                if ((this.personSurnameNameField == null) || (this.personSurnameNameField.Equals(value) != true)) {
                    this.personSurnameNameField = value;
                    this.OnPropertyChanged("PersonSurnameName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PersonGivenName {
            get {
                return this.personGivenNameField;
            }
            set {
                if ((this.personGivenNameField == null) || (this.personGivenNameField.Equals(value) != true)) {
                    this.personGivenNameField = value;
                    this.OnPropertyChanged("PersonGivenName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StreetName {
            get {
                return this.streetNameField;
            }
            set {
                if ((this.streetNameField == null) || (this.streetNameField.Equals(value) != true)) {
                    this.streetNameField = value;
                    this.OnPropertyChanged("StreetName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SuburbName {
            get {
                return this.suburbNameField;
            }
            set {
                if ((this.suburbNameField == null) || (this.suburbNameField.Equals(value) != true)) {
                    this.suburbNameField = value;
                    this.OnPropertyChanged("SuburbName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DistrictName {
            get {
                return this.districtNameField;
            }
            set {
                if ((this.districtNameField == null) || (this.districtNameField.Equals(value) != true)) {
                    this.districtNameField = value;
                    this.OnPropertyChanged("DistrictName");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostCodeIdentifier {
            get {
                return this.postCodeIdentifierField;
            }
            set {
                if ((this.postCodeIdentifierField == null) || (this.postCodeIdentifierField.Equals(value) != true)) {
                    this.postCodeIdentifierField = value;
                    this.OnPropertyChanged("PostCodeIdentifier");
                }
            }
        }
    }
}
