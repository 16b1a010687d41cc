/*
 * Defines ReferenceStrukturType, with UUID, a Dato timestamp, YderIdentifikator,
 * SystemIdentifikator, OverskriftTekst, a KommentarLinieSamling string list and URLTekst, and
 * ReferenceSamlingType, which holds a list of them. Setters follow one pattern: store the value
 * and pass the member name to the base class's OnPropertyChanged when the value changes, or always
 * when the old value was null. XmlElement and XmlArray Order values 0 to 6 fix the XML sequence of
 * the structure's members, and the constructor creates the string list empty.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Xml.Serialization;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ReferenceStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class ReferenceStrukturType : PRINOMEXEntityBase<ReferenceStrukturType> {
        
        private string uUIDField;
        
        /// <summary>
        /// Holds DateTime.MinValue until assigned; without a Specified flag XmlSerializer always
        /// writes it, even when it was never set.
        /// </summary>
        private System.DateTime datoField;
        
        private string yderIdentifikatorField;
        
        private string systemIdentifikatorField;
        
        private string overskriftTekstField;
        
        /// <summary>
        /// Created empty by the constructor, so lines can be added at once; the setter can still
        /// replace it with null.
        /// </summary>
        private System.Collections.Generic.List<string> kommentarLinieSamlingField;
        
        /// <summary>
        /// Kept as plain text; nothing here parses or checks it as a URI.
        /// </summary>
        private string uRLTekstField;
        
        /// <summary>
        /// DataContractSerializer skips constructors, so a deserialized instance can have a null
        /// KommentarLinieSamling if the data omits it.
        /// </summary>
        public ReferenceStrukturType() {
            this.kommentarLinieSamlingField = new System.Collections.Generic.List<string>();
        }
        
        /// <summary>
        /// Order values 0 to 6 set the XML element order; XmlSerializer requires an Order on every
        /// serialized member once any member has one.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string UUID {
            get {
                return this.uUIDField;
            }
            set {
                // Comparison is ordinal and case-sensitive; assigning an equal string raises no
                // notification.
                if ((this.uUIDField != null)) {
                    if ((this.uUIDField.Equals(value) != true)) {
                        this.uUIDField = value;
                        this.OnPropertyChanged("UUID");
                    }
                }
                else {
                    // When the field is null the value is stored and the notification raised
                    // unconditionally, including when null is assigned again.
                    this.uUIDField = value;
                    this.OnPropertyChanged("UUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.DateTime Dato {
            get {
                return this.datoField;
            }
            set {
                // DateTime.Equals ignores Kind and compares ticks, so a value equal in ticks is
                // neither stored nor reported.
                if ((this.datoField.Equals(value) != true)) {
                    this.datoField = value;
                    this.OnPropertyChanged("Dato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string YderIdentifikator {
            get {
                return this.yderIdentifikatorField;
            }
            set {
                if ((this.yderIdentifikatorField != null)) {
                    if ((this.yderIdentifikatorField.Equals(value) != true)) {
                        this.yderIdentifikatorField = value;
                        this.OnPropertyChanged("YderIdentifikator");
                    }
                }
                else {
                    this.yderIdentifikatorField = value;
                    this.OnPropertyChanged("YderIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string SystemIdentifikator {
            get {
                return this.systemIdentifikatorField;
            }
            set {
                if ((this.systemIdentifikatorField != null)) {
                    if ((this.systemIdentifikatorField.Equals(value) != true)) {
                        this.systemIdentifikatorField = value;
                        this.OnPropertyChanged("SystemIdentifikator");
                    }
                }
                else {
                    this.systemIdentifikatorField = value;
                    this.OnPropertyChanged("SystemIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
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
        /// Written at position 5 as a wrapper element whose children are LinieTekst elements, one
        /// for each string.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LinieTekst", IsNullable=false)]
        public System.Collections.Generic.List<string> KommentarLinieSamling {
            get {
                return this.kommentarLinieSamlingField;
            }
            set {
                if ((this.kommentarLinieSamlingField != null)) {
                    // List<T> equality is by reference, so a new list with the same lines still
                    // raises a change.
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
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string URLTekst {
            get {
                return this.uRLTekstField;
            }
            set {
                if ((this.uRLTekstField != null)) {
                    if ((this.uRLTekstField.Equals(value) != true)) {
                        this.uRLTekstField = value;
                        this.OnPropertyChanged("URLTekst");
                    }
                }
                else {
                    this.uRLTekstField = value;
                    this.OnPropertyChanged("URLTekst");
                }
            }
        }
    }

    /// <summary>
    /// Container for ReferenceStrukturType entries under its own contract name in the same
    /// namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ReferenceSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class ReferenceSamlingType : PRINOMEXEntityBase<ReferenceSamlingType> {
        
        private System.Collections.Generic.List<ReferenceStrukturType> referenceStrukturField;
        
        /// <summary>
        /// Starts with an empty list so references can be added without creating it first.
        /// </summary>
        public ReferenceSamlingType() {
            this.referenceStrukturField = new System.Collections.Generic.List<ReferenceStrukturType>();
        }
        
        /// <summary>
        /// No XmlSerializer attributes here, so XML naming and order for this list follow the
        /// serializer's defaults.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ReferenceStrukturType> ReferenceStruktur {
            get {
                return this.referenceStrukturField;
            }
            set {
                if ((this.referenceStrukturField != null)) {
                    // Any list instance other than the stored one raises a change, even with equal
                    // contents.
                    if ((this.referenceStrukturField.Equals(value) != true)) {
                        this.referenceStrukturField = value;
                        this.OnPropertyChanged("ReferenceStruktur");
                    }
                }
                else {
                    this.referenceStrukturField = value;
                    this.OnPropertyChanged("ReferenceStruktur");
                }
            }
        }
    }
}
