namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Runtime.Serialization;
    using global::oio.lorbetec.plo._2009._12._31;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContract(Name="BinaryLetterTypeBinaryObject", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BinaryLetterTypeBinaryObject : EmessageEntity<BinaryLetterTypeBinaryObject> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string objectIdentifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ObjectCodeType objectCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ObjectExtensionCodeType objectExtensionCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string originalObjectSizeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string object_Base64EncodedField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [DataMember]
        public string ObjectIdentifier {
            get {
                return this.objectIdentifierField;
            }
            set {
                if ((this.objectIdentifierField != null)) {
                    if ((this.objectIdentifierField.Equals(value) != true)) {
                        this.objectIdentifierField = value;
                        this.OnPropertyChanged("ObjectIdentifier");
                    }
                }
                else {
                    this.objectIdentifierField = value;
                    this.OnPropertyChanged("ObjectIdentifier");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [DataMember]
        public ObjectCodeType ObjectCode {
            get {
                return this.objectCodeField;
            }
            set {
                if ((this.objectCodeField.Equals(value) != true)) {
                    this.objectCodeField = value;
                    this.OnPropertyChanged("ObjectCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [DataMember]
        public ObjectExtensionCodeType ObjectExtensionCode {
            get {
                return this.objectExtensionCodeField;
            }
            set {
                if ((this.objectExtensionCodeField.Equals(value) != true)) {
                    this.objectExtensionCodeField = value;
                    this.OnPropertyChanged("ObjectExtensionCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=3)]
        [DataMember]
        public string OriginalObjectSize {
            get {
                return this.originalObjectSizeField;
            }
            set {
                if ((this.originalObjectSizeField != null)) {
                    if ((this.originalObjectSizeField.Equals(value) != true)) {
                        this.originalObjectSizeField = value;
                        this.OnPropertyChanged("OriginalObjectSize");
                    }
                }
                else {
                    this.originalObjectSizeField = value;
                    this.OnPropertyChanged("OriginalObjectSize");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [DataMember]
        public string Object_Base64Encoded {
            get {
                return this.object_Base64EncodedField;
            }
            set {
                if ((this.object_Base64EncodedField != null)) {
                    if ((this.object_Base64EncodedField.Equals(value) != true)) {
                        this.object_Base64EncodedField = value;
                        this.OnPropertyChanged("Object_Base64Encoded");
                    }
                }
                else {
                    this.object_Base64EncodedField = value;
                    this.OnPropertyChanged("Object_Base64Encoded");
                }
            }
        }
    }
}
