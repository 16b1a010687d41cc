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
    [DataContract(Name="BinaryLetterLetterType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BinaryLetterLetterType : EmessageEntity<BinaryLetterLetterType> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string identifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportLetterTypeVersionCode versionCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string statisticalCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private DateTimeType authorisationField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportLetterTypeTypeCode typeCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private BinaryLetterLetterTypeStatusCode statusCodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [DataMember]
        public HistopathologyReportLetterTypeVersionCode VersionCode {
            get {
                return this.versionCodeField;
            }
            set {
                if ((this.versionCodeField.Equals(value) != true)) {
                    this.versionCodeField = value;
                    this.OnPropertyChanged("VersionCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [DataMember]
        public string StatisticalCode {
            get {
                return this.statisticalCodeField;
            }
            set {
                if ((this.statisticalCodeField != null)) {
                    if ((this.statisticalCodeField.Equals(value) != true)) {
                        this.statisticalCodeField = value;
                        this.OnPropertyChanged("StatisticalCode");
                    }
                }
                else {
                    this.statisticalCodeField = value;
                    this.OnPropertyChanged("StatisticalCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [DataMember]
        public DateTimeType Authorisation {
            get {
                if ((this.authorisationField == null)) {
                    this.authorisationField = new DateTimeType();
                }
                return this.authorisationField;
            }
            set {
                if ((this.authorisationField != null)) {
                    if ((this.authorisationField.Equals(value) != true)) {
                        this.authorisationField = value;
                        this.OnPropertyChanged("Authorisation");
                    }
                }
                else {
                    this.authorisationField = value;
                    this.OnPropertyChanged("Authorisation");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [DataMember]
        public HistopathologyReportLetterTypeTypeCode TypeCode {
            get {
                return this.typeCodeField;
            }
            set {
                if ((this.typeCodeField.Equals(value) != true)) {
                    this.typeCodeField = value;
                    this.OnPropertyChanged("TypeCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [DataMember]
        public BinaryLetterLetterTypeStatusCode StatusCode {
            get {
                return this.statusCodeField;
            }
            set {
                if ((this.statusCodeField.Equals(value) != true)) {
                    this.statusCodeField = value;
                    this.OnPropertyChanged("StatusCode");
                }
            }
        }
    }
}
