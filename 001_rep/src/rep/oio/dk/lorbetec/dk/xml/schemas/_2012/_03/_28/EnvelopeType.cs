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
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=true)]
    [DataContract(Name="EnvelopeType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EnvelopeType : EmessageEntity<EnvelopeType> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private DateTimeType sentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string identifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private AcknowledgementCodeType acknowledgementCodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [DataMember]
        public DateTimeType Sent {
            get {
                if ((this.sentField == null)) {
                    this.sentField = new DateTimeType();
                }
                return this.sentField;
            }
            set {
                if ((this.sentField != null)) {
                    if ((this.sentField.Equals(value) != true)) {
                        this.sentField = value;
                        this.OnPropertyChanged("Sent");
                    }
                }
                else {
                    this.sentField = value;
                    this.OnPropertyChanged("Sent");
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
        public AcknowledgementCodeType AcknowledgementCode {
            get {
                return this.acknowledgementCodeField;
            }
            set {
                if ((this.acknowledgementCodeField.Equals(value) != true)) {
                    this.acknowledgementCodeField = value;
                    this.OnPropertyChanged("AcknowledgementCode");
                }
            }
        }
    }
}
