namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistopathologyReportLetterType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportLetterType : EmessageEntity<HistopathologyReportLetterType> {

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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StatisticalCode {
            get {
                return this.statisticalCodeField;
            }
            set {
                if ((this.statisticalCodeField == null) || (this.statisticalCodeField.Equals(value) != true)) {
                    this.statisticalCodeField = value;
                    this.OnPropertyChanged("StatisticalCode");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTimeType Authorisation {
            get {
                if ((this.authorisationField == null)) {
                    this.authorisationField = new DateTimeType();
                }
                return this.authorisationField;
            }
            set {
                if ((this.authorisationField == null) || (this.authorisationField.Equals(value) != true)) {
                    this.authorisationField = value;
                    this.OnPropertyChanged("Authorisation");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        [System.Runtime.Serialization.DataMemberAttribute()]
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
    }
}
