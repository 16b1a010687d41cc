namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("Referral", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReferralType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class ReferralType : EmessageEntity<ReferralType> {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string identifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private DateTimeType receivedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private QualifiedDiagnoseType referField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<QualifiedDiagnoseType> referalAdditionalField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTimeType Received {
            get {
                if ((this.receivedField == null)) {
                    this.receivedField = new DateTimeType();
                }
                return this.receivedField;
            }
            set {
                if ((this.receivedField == null) || (this.receivedField.Equals(value) != true)) {
                    this.receivedField = value;
                    this.OnPropertyChanged("Received");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QualifiedDiagnoseType Refer {
            get {
                if ((this.referField == null)) {
                    this.referField = new QualifiedDiagnoseType();
                }
                return this.referField;
            }
            set {
                if ((this.referField == null) || (this.referField.Equals(value) != true)) {
                    this.referField = value;
                    this.OnPropertyChanged("Refer");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ReferalAdditional", Order=3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QualifiedDiagnoseType> ReferalAdditional {
            get {
                if ((this.referalAdditionalField == null)) {
                    this.referalAdditionalField = new System.Collections.Generic.List<QualifiedDiagnoseType>();
                }
                return this.referalAdditionalField;
            }
            set {
                if ((this.referalAdditionalField == null) || (this.referalAdditionalField.Equals(value) != true)) {
                    this.referalAdditionalField = value;
                    this.OnPropertyChanged("ReferalAdditional");
                }
            }
        }
    }
}
