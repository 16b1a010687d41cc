namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using global::oio.lorbetec.plo._2009._12._31;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [DataContract(Name="Emessage", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Emessage : EmessageEntity<Emessage> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private EnvelopeType envelopeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private List<object> itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [DataMember]
        public EnvelopeType Envelope {
            get {
                if ((this.envelopeField == null)) {
                    this.envelopeField = new EnvelopeType();
                }
                return this.envelopeField;
            }
            set {
                if ((this.envelopeField != null)) {
                    if ((this.envelopeField.Equals(value) != true)) {
                        this.envelopeField = value;
                        this.OnPropertyChanged("Envelope");
                    }
                }
                else {
                    this.envelopeField = value;
                    this.OnPropertyChanged("Envelope");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BinaryLetter", typeof(BinaryLetterType), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("HistopathologyReport", typeof(HistopathologyReportType), Order=1)]
        [DataMember]
        public List<object> Items {
            get {
                if ((this.itemsField == null)) {
                    this.itemsField = new System.Collections.Generic.List<object>();
                }
                return this.itemsField;
            }
            set {
                if ((this.itemsField != null)) {
                    if ((this.itemsField.Equals(value) != true)) {
                        this.itemsField = value;
                        this.OnPropertyChanged("Items");
                    }
                }
                else {
                    this.itemsField = value;
                    this.OnPropertyChanged("Items");
                }
            }
        }
    }
}
