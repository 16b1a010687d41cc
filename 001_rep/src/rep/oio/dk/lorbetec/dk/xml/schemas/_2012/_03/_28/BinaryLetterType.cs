namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("BinaryLetter", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BinaryLetterType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BinaryLetterType : EmessageEntity<BinaryLetterType> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private BinaryLetterLetterType letterField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private BinaryLetterSenderType senderField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ReceiverType receiverField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<object> itemsField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<BinaryLetterTypeBinaryObject> binaryObjectField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BinaryLetterLetterType Letter {
            get {
                if ((this.letterField == null)) {
                    this.letterField = new BinaryLetterLetterType();
                }
                return this.letterField;
            }
            set {
                if ((this.letterField != null)) {
                    if ((this.letterField.Equals(value) != true)) {
                        this.letterField = value;
                        this.OnPropertyChanged("Letter");
                    }
                }
                else {
                    this.letterField = value;
                    this.OnPropertyChanged("Letter");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BinaryLetterSenderType Sender {
            get {
                if ((this.senderField == null)) {
                    this.senderField = new BinaryLetterSenderType();
                }
                return this.senderField;
            }
            set {
                if ((this.senderField != null)) {
                    if ((this.senderField.Equals(value) != true)) {
                        this.senderField = value;
                        this.OnPropertyChanged("Sender");
                    }
                }
                else {
                    this.senderField = value;
                    this.OnPropertyChanged("Sender");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ReceiverType Receiver {
            get {
                if ((this.receiverField == null)) {
                    this.receiverField = new ReceiverType();
                }
                return this.receiverField;
            }
            set {
                if ((this.receiverField != null)) {
                    if ((this.receiverField.Equals(value) != true)) {
                        this.receiverField = value;
                        this.OnPropertyChanged("Receiver");
                    }
                }
                else {
                    this.receiverField = value;
                    this.OnPropertyChanged("Receiver");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Contents", typeof(string), Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("Patient", typeof(BinaryLetterPatientType), Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("SystemInformation", typeof(bool), Order=3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<object> Items {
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
        
        [System.Xml.Serialization.XmlElementAttribute("BinaryObject", Order=4)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BinaryLetterTypeBinaryObject> BinaryObject {
            get {
                if ((this.binaryObjectField == null)) {
                    this.binaryObjectField = new System.Collections.Generic.List<BinaryLetterTypeBinaryObject>();
                }
                return this.binaryObjectField;
            }
            set {
                if ((this.binaryObjectField != null)) {
                    if ((this.binaryObjectField.Equals(value) != true)) {
                        this.binaryObjectField = value;
                        this.OnPropertyChanged("BinaryObject");
                    }
                }
                else {
                    this.binaryObjectField = value;
                    this.OnPropertyChanged("BinaryObject");
                }
            }
        }
    }
}
