/*
 * Defines two serializable data classes. BinaerStrukturType carries string members, a
 * KommentarLinieSamling list of strings, a DatoTid timestamp, two code values, a FilLaengdeMaal
 * string and raw bytes in FilIndholdData. BinaerSamlingType holds a list of BinaerStrukturType.
 * Both derive from PRINOMEXEntityBase<T>, and every setter passes its own property name to that
 * base's OnPropertyChanged when the stored value is replaced. The same members are mapped for
 * DataContractSerializer through DataMember and for XmlSerializer through fixed element order. A
 * collection is filled by adding structures to BinaerSamlingType.BinaerStruktur, which the
 * constructor creates empty.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The contract name and namespace fix the wire name, so renaming the C# class leaves
    /// serialized data unchanged, while editing these strings changes it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="BinaerStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class BinaerStrukturType : PRINOMEXEntityBase<BinaerStrukturType> {
        
        private string uUIDField;
        
        private string overskriftTekstField;
        
        /// <summary>
        /// Created empty by the constructor so callers can Add at once, though the setter accepts
        /// null and can leave the field null afterwards.
        /// </summary>
        private System.Collections.Generic.List<string> kommentarLinieSamlingField;
        
        /// <summary>
        /// Holds DateTime.MinValue until assigned; with no matching Specified flag, XmlSerializer
        /// writes this element even when it was never set.
        /// </summary>
        private System.DateTime datoTidField;
        
        private string objectReferenceField;
        
        private string filNavnField;
        
        /// <summary>
        /// Set through BinaerIndholdKode, whose setter calls Equals on the stored value directly
        /// and has no null branch, unlike the string members.
        /// </summary>
        private BinaerIndholdKodeType binaerIndholdKodeField;
        
        private FilTypeKodeType filTypeKodeField;
        
        /// <summary>
        /// The length is stored as text, so nothing here parses it or checks it against
        /// FilIndholdData.Length.
        /// </summary>
        private string filLaengdeMaalField;
        
        /// <summary>
        /// Raw content; XmlSerializer and DataContractSerializer both write a byte[] as base64
        /// text.
        /// </summary>
        private byte[] filIndholdDataField;
        
        /// <summary>
        /// DataContractSerializer does not run constructors, so an instance it creates can have a
        /// null KommentarLinieSamling if the data omits it.
        /// </summary>
        public BinaerStrukturType() {
            this.kommentarLinieSamlingField = new System.Collections.Generic.List<string>();
        }
        
        /// <summary>
        /// Order=0 through Order=9 fix the XML element sequence; XmlSerializer rejects a type where
        /// some serialized members have an Order and others do not, so a new member here needs one
        /// too.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string UUID {
            get {
                return this.uUIDField;
            }
            set {
                // When a value is already stored, String.Equals compares ordinally and
                // case-sensitively; setting "abc" twice raises one notification, while "abc" then
                // "ABC" raises two.
                if ((this.uUIDField != null)) {
                    if ((this.uUIDField.Equals(value) != true)) {
                        this.uUIDField = value;
                        this.OnPropertyChanged("UUID");
                    }
                }
                else {
                    // A null field takes any value and always notifies, so assigning null to a
                    // field that is already null still raises a change.
                    this.uUIDField = value;
                    this.OnPropertyChanged("UUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string OverskriftTekst {
            get {
                return this.overskriftTekstField;
            }
            set {
                if ((this.overskriftTekstField != null)) {
                    if ((this.overskriftTekstField.Equals(value) != true)) {
                        this.overskriftTekstField = value;
                        this.OnPropertyChanged("OverskriftTekst");
                    }
                }
                else {
                    this.overskriftTekstField = value;
                    this.OnPropertyChanged("OverskriftTekst");
                }
            }
        }
        
        /// <summary>
        /// XmlArray puts a wrapper element at position 2, and each string in the list is written as
        /// a LinieTekst child element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LinieTekst", IsNullable=false)]
        public System.Collections.Generic.List<string> KommentarLinieSamling {
            get {
                return this.kommentarLinieSamlingField;
            }
            set {
                if ((this.kommentarLinieSamlingField != null)) {
                    // List<T> does not override Equals, so this compares references: a new list
                    // with identical contents counts as a change, while adding to the current list
                    // through the getter raises nothing.
                    if ((this.kommentarLinieSamlingField.Equals(value) != true)) {
                        this.kommentarLinieSamlingField = value;
                        this.OnPropertyChanged("KommentarLinieSamling");
                    }
                }
                else {
                    this.kommentarLinieSamlingField = value;
                    this.OnPropertyChanged("KommentarLinieSamling");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime DatoTid {
            get {
                return this.datoTidField;
            }
            set {
                // DateTime.Equals compares ticks only, so two times that differ only in Kind count
                // as equal and raise no notification.
                if ((this.datoTidField.Equals(value) != true)) {
                    this.datoTidField = value;
                    this.OnPropertyChanged("DatoTid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string ObjectReference {
            get {
                return this.objectReferenceField;
            }
            set {
                if ((this.objectReferenceField != null)) {
                    if ((this.objectReferenceField.Equals(value) != true)) {
                        this.objectReferenceField = value;
                        this.OnPropertyChanged("ObjectReference");
                    }
                }
                else {
                    this.objectReferenceField = value;
                    this.OnPropertyChanged("ObjectReference");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string FilNavn {
            get {
                return this.filNavnField;
            }
            set {
                if ((this.filNavnField != null)) {
                    if ((this.filNavnField.Equals(value) != true)) {
                        this.filNavnField = value;
                        this.OnPropertyChanged("FilNavn");
                    }
                }
                else {
                    this.filNavnField = value;
                    this.OnPropertyChanged("FilNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public BinaerIndholdKodeType BinaerIndholdKode {
            get {
                return this.binaerIndholdKodeField;
            }
            set {
                // With no null check, the stored code value is compared directly, and the
                // notification fires only when Equals reports a difference.
                if ((this.binaerIndholdKodeField.Equals(value) != true)) {
                    this.binaerIndholdKodeField = value;
                    this.OnPropertyChanged("BinaerIndholdKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public FilTypeKodeType FilTypeKode {
            get {
                return this.filTypeKodeField;
            }
            set {
                if ((this.filTypeKodeField.Equals(value) != true)) {
                    this.filTypeKodeField = value;
                    this.OnPropertyChanged("FilTypeKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string FilLaengdeMaal {
            get {
                return this.filLaengdeMaalField;
            }
            set {
                if ((this.filLaengdeMaalField != null)) {
                    if ((this.filLaengdeMaalField.Equals(value) != true)) {
                        this.filLaengdeMaalField = value;
                        this.OnPropertyChanged("FilLaengdeMaal");
                    }
                }
                else {
                    this.filLaengdeMaalField = value;
                    this.OnPropertyChanged("FilLaengdeMaal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public byte[] FilIndholdData {
            get {
                return this.filIndholdDataField;
            }
            set {
                if ((this.filIndholdDataField != null)) {
                    // Arrays also compare by reference, so a new array holding the same bytes
                    // counts as a change, while editing bytes in the current array raises nothing.
                    if ((this.filIndholdDataField.Equals(value) != true)) {
                        this.filIndholdDataField = value;
                        this.OnPropertyChanged("FilIndholdData");
                    }
                }
                else {
                    this.filIndholdDataField = value;
                    this.OnPropertyChanged("FilIndholdData");
                }
            }
        }
    }

    /// <summary>
    /// Container for BinaerStrukturType entries, serialized under its own contract name in the same
    /// namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="BinaerSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class BinaerSamlingType : PRINOMEXEntityBase<BinaerSamlingType> {
        
        private System.Collections.Generic.List<BinaerStrukturType> binaerStrukturField;
        
        /// <summary>
        /// Starts with an empty list, so an empty collection serializes as a container with no
        /// entries rather than a missing list.
        /// </summary>
        public BinaerSamlingType() {
            this.binaerStrukturField = new System.Collections.Generic.List<BinaerStrukturType>();
        }
        
        /// <summary>
        /// Carries no XmlSerializer attributes, so XML element naming and order for this list
        /// follow the serializer's defaults instead of explicit positions.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BinaerStrukturType> BinaerStruktur {
            get {
                return this.binaerStrukturField;
            }
            set {
                if ((this.binaerStrukturField != null)) {
                    // Reference comparison again: assigning the same list instance raises nothing,
                    // while any other instance raises a change even if its contents match.
                    if ((this.binaerStrukturField.Equals(value) != true)) {
                        this.binaerStrukturField = value;
                        this.OnPropertyChanged("BinaerStruktur");
                    }
                }
                else {
                    this.binaerStrukturField = value;
                    this.OnPropertyChanged("BinaerStruktur");
                }
            }
        }
    }
}
