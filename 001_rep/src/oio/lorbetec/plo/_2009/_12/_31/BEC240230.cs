/*
 * Defines serializable data classes that nest into one tree: NoteSamlingType holds notes, each
 * NoteStrukturType can hold DiagnoseStrukturType items, and each diagnosis holds a
 * KodeStrukturType plus lists of AekvivalentKodeStrukturType and AnatomiKodeStrukturType entries,
 * while CaveSamlingType and DiagnoseSamlingType gather their items separately. Each class derives
 * from PRINOMEXEntityBase of itself and is marked for DataContractSerializer, which maps every
 * public property to an element in the given namespace. Every setter stores a value and passes the
 * property's name to OnPropertyChanged only when it differs from the stored one, except that a
 * null stored reference is always replaced. Constructors create nested lists up front, so new
 * objects expose empty lists rather than null.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    
    
    /// <summary>
    /// The Name and Namespace given here, not the C# class name, are what appear on the wire, so
    /// renaming the class keeps the contract while changing Name makes existing data stop matching.
    /// With no Order on the DataMember attributes, DataContractSerializer writes members
    /// alphabetically: KlassifikationsIdentifikator, Kode, KodeTekst.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AekvivalentKodeStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class AekvivalentKodeStrukturType : PRINOMEXEntityBase<AekvivalentKodeStrukturType> {
        
        /// <summary>
        /// No constructor or initializer sets this, so it starts at the default of
        /// KlassifikationsIdentifikatorType until a caller or a serializer assigns it.
        /// </summary>
        private KlassifikationsIdentifikatorType klassifikationsIdentifikatorField;
        
        private string kodeField;
        
        private string kodeTekstField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KlassifikationsIdentifikatorType KlassifikationsIdentifikator {
            get {
                return this.klassifikationsIdentifikatorField;
            }
            set {
                // There is no null branch here, unlike the string setters below: Equals is called
                // directly on the stored field, so whatever equality
                // KlassifikationsIdentifikatorType provides decides, and an equal value leaves
                // both field and listeners untouched.
                if ((this.klassifikationsIdentifikatorField.Equals(value) != true)) {
                    this.klassifikationsIdentifikatorField = value;
                    this.OnPropertyChanged("KlassifikationsIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Kode {
            get {
                return this.kodeField;
            }
            set {
                // Equals cannot be called on a null reference, so the null case is split off: when
                // the stored string is null, the value is always stored and the event always
                // raised, even if the new value is null too. Otherwise string equality is ordinal
                // and case-sensitive: with "A" stored, assigning "A" does nothing, while "a" or
                // null is stored and raises "Kode".
                if ((object.ReferenceEquals(this.kodeField, null) != true)) {
                    if ((this.kodeField.Equals(value) != true)) {
                        this.kodeField = value;
                        this.OnPropertyChanged("Kode");
                    }
                }
                else {
                    this.kodeField = value;
                    this.OnPropertyChanged("Kode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KodeTekst {
            get {
                return this.kodeTekstField;
            }
            set {
                // Same guard as Kode. The name passed on is a literal that is not derived from the
                // property, so renaming the property without changing this string would report the
                // old name to listeners.
                if ((object.ReferenceEquals(this.kodeTekstField, null) != true)) {
                    if ((this.kodeTekstField.Equals(value) != true)) {
                        this.kodeTekstField = value;
                        this.OnPropertyChanged("KodeTekst");
                    }
                }
                else {
                    this.kodeTekstField = value;
                    this.OnPropertyChanged("KodeTekst");
                }
            }
        }
    }
    
    /// <summary>
    /// Members have no Order, so DataContractSerializer sorts them alphabetically:
    /// AekvivalentKodeStruktur and AnatomiKodeStruktur come first and UUID last, whatever their
    /// order in this class, and each Specified flag directly follows its value member, for instance
    /// SlutDato then SlutDatoSpecified.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="DiagnoseStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class DiagnoseStrukturType : PRINOMEXEntityBase<DiagnoseStrukturType> {
        
        private string uUIDField;
        
        private DiagnoseArtKodeType diagnoseArtKodeField;
        
        /// <summary>
        /// DiagnoseArtKode, KroniskIndikator, StartDato and SlutDato each have a companion bool
        /// like this one; bool and DateTime cannot be null, so the flag is what records whether a
        /// value was given at all.
        /// </summary>
        private bool diagnoseArtKodeFieldSpecified;
        
        private bool kroniskIndikatorField;
        
        private bool kroniskIndikatorFieldSpecified;
        
        private System.DateTime startDatoField;
        
        private bool startDatoFieldSpecified;
        
        private System.DateTime slutDatoField;
        
        private bool slutDatoFieldSpecified;
        
        private string forloebsIdentifikatorField;
        
        private KodeStrukturType kodeStrukturField;
        
        private System.Collections.Generic.List<AekvivalentKodeStrukturType> aekvivalentKodeStrukturField;
        
        private System.Collections.Generic.List<AnatomiKodeStrukturType> anatomiKodeStrukturField;
        
        private string noteTekstField;
        
        private string behandlerIdentifikatorField;
        
        /// <summary>
        /// Creating the two lists and the KodeStrukturType here lets callers Add items or set
        /// sub-properties straight away. DataContractSerializer builds objects without running
        /// constructors, so on an instance it deserializes these members are null unless the data
        /// contains them; XmlSerializer does run this constructor.
        /// </summary>
        public DiagnoseStrukturType() {
            this.anatomiKodeStrukturField = new System.Collections.Generic.List<AnatomiKodeStrukturType>();
            this.aekvivalentKodeStrukturField = new System.Collections.Generic.List<AekvivalentKodeStrukturType>();
            // Each diagnosis gets its own KodeStrukturType instance, so editing one diagnosis's
            // code structure does not affect another's.
            this.kodeStrukturField = new KodeStrukturType();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UUID {
            get {
                return this.uUIDField;
            }
            set {
                // UUID is held as a plain string; nothing here creates one or checks its format,
                // so a new diagnosis has a null UUID and the first assignment always raises the
                // event.
                if ((object.ReferenceEquals(this.uUIDField, null) != true)) {
                    if ((this.uUIDField.Equals(value) != true)) {
                        this.uUIDField = value;
                        this.OnPropertyChanged("UUID");
                    }
                }
                else {
                    this.uUIDField = value;
                    this.OnPropertyChanged("UUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DiagnoseArtKodeType DiagnoseArtKode {
            get {
                return this.diagnoseArtKodeField;
            }
            set {
                // Setting this does not touch DiagnoseArtKodeSpecified, so a caller who wants
                // XmlSerializer to write the value must also set that flag to true.
                if ((this.diagnoseArtKodeField.Equals(value) != true)) {
                    this.diagnoseArtKodeField = value;
                    this.OnPropertyChanged("DiagnoseArtKode");
                }
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML, while XmlSerializer's convention reads a
        /// bool named after a member plus Specified to decide whether to write that member: with
        /// false, DiagnoseArtKode is left out, and on reading the flag becomes true when the
        /// element is present. DataMember still sends the flag through DataContractSerializer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DiagnoseArtKodeSpecified {
            get {
                return this.diagnoseArtKodeFieldSpecified;
            }
            set {
                if ((this.diagnoseArtKodeFieldSpecified.Equals(value) != true)) {
                    this.diagnoseArtKodeFieldSpecified = value;
                    this.OnPropertyChanged("DiagnoseArtKodeSpecified");
                }
            }
        }
        
        /// <summary>
        /// A bool defaults to false, which cannot be told apart from an explicit false without
        /// KroniskIndikatorSpecified: false with the flag off is omitted by XmlSerializer, while
        /// false with the flag on is written out.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool KroniskIndikator {
            get {
                return this.kroniskIndikatorField;
            }
            set {
                if ((this.kroniskIndikatorField.Equals(value) != true)) {
                    this.kroniskIndikatorField = value;
                    this.OnPropertyChanged("KroniskIndikator");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool KroniskIndikatorSpecified {
            get {
                return this.kroniskIndikatorFieldSpecified;
            }
            set {
                if ((this.kroniskIndikatorFieldSpecified.Equals(value) != true)) {
                    this.kroniskIndikatorFieldSpecified = value;
                    this.OnPropertyChanged("KroniskIndikatorSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartDato {
            get {
                return this.startDatoField;
            }
            set {
                // DateTime.Equals compares only the tick count and ignores Kind, so assigning the
                // same instant labelled Utc over one labelled Local, with equal ticks, neither
                // stores the new value nor raises the event, and the old Kind stays.
                if ((this.startDatoField.Equals(value) != true)) {
                    this.startDatoField = value;
                    this.OnPropertyChanged("StartDato");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartDatoSpecified {
            get {
                return this.startDatoFieldSpecified;
            }
            set {
                if ((this.startDatoFieldSpecified.Equals(value) != true)) {
                    this.startDatoFieldSpecified = value;
                    this.OnPropertyChanged("StartDatoSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SlutDato {
            get {
                return this.slutDatoField;
            }
            set {
                // Only equality is checked; nothing here relates SlutDato to StartDato, so any
                // ordering between the two is left to the caller.
                if ((this.slutDatoField.Equals(value) != true)) {
                    this.slutDatoField = value;
                    this.OnPropertyChanged("SlutDato");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SlutDatoSpecified {
            get {
                return this.slutDatoFieldSpecified;
            }
            set {
                if ((this.slutDatoFieldSpecified.Equals(value) != true)) {
                    this.slutDatoFieldSpecified = value;
                    this.OnPropertyChanged("SlutDatoSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ForloebsIdentifikator {
            get {
                return this.forloebsIdentifikatorField;
            }
            set {
                if ((object.ReferenceEquals(this.forloebsIdentifikatorField, null) != true)) {
                    if ((this.forloebsIdentifikatorField.Equals(value) != true)) {
                        this.forloebsIdentifikatorField = value;
                        this.OnPropertyChanged("ForloebsIdentifikator");
                    }
                }
                else {
                    this.forloebsIdentifikatorField = value;
                    this.OnPropertyChanged("ForloebsIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KodeStrukturType KodeStruktur {
            get {
                return this.kodeStrukturField;
            }
            set {
                // The null split is needed because KodeStrukturType is a reference type. After it,
                // whatever Equals that type exposes decides; if that is reference equality, a
                // fresh instance with identical contents still counts as a change.
                if ((object.ReferenceEquals(this.kodeStrukturField, null) != true)) {
                    if ((this.kodeStrukturField.Equals(value) != true)) {
                        this.kodeStrukturField = value;
                        this.OnPropertyChanged("KodeStruktur");
                    }
                }
                else {
                    this.kodeStrukturField = value;
                    this.OnPropertyChanged("KodeStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AekvivalentKodeStrukturType> AekvivalentKodeStruktur {
            // The getter hands out the live list, so Add, Remove or Clear on it change this object
            // without going through the setter and without any OnPropertyChanged call. Only
            // replacing the whole list raises one.
            get {
                return this.aekvivalentKodeStrukturField;
            }
            set {
                // List<T> does not override Equals, so this is a reference check: a different list
                // with the same items still replaces the field and raises the event, while
                // assigning the same list back does nothing. Assigning null over a list stores
                // null and raises too, after which the getter returns null.
                if ((object.ReferenceEquals(this.aekvivalentKodeStrukturField, null) != true)) {
                    if ((this.aekvivalentKodeStrukturField.Equals(value) != true)) {
                        this.aekvivalentKodeStrukturField = value;
                        this.OnPropertyChanged("AekvivalentKodeStruktur");
                    }
                }
                else {
                    this.aekvivalentKodeStrukturField = value;
                    this.OnPropertyChanged("AekvivalentKodeStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AnatomiKodeStrukturType> AnatomiKodeStruktur {
            get {
                return this.anatomiKodeStrukturField;
            }
            set {
                // Same reference rule as AekvivalentKodeStruktur: an assignment replaces the
                // constructor's empty list outright rather than merging into it.
                if ((object.ReferenceEquals(this.anatomiKodeStrukturField, null) != true)) {
                    if ((this.anatomiKodeStrukturField.Equals(value) != true)) {
                        this.anatomiKodeStrukturField = value;
                        this.OnPropertyChanged("AnatomiKodeStruktur");
                    }
                }
                else {
                    this.anatomiKodeStrukturField = value;
                    this.OnPropertyChanged("AnatomiKodeStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NoteTekst {
            get {
                return this.noteTekstField;
            }
            set {
                if ((object.ReferenceEquals(this.noteTekstField, null) != true)) {
                    if ((this.noteTekstField.Equals(value) != true)) {
                        this.noteTekstField = value;
                        this.OnPropertyChanged("NoteTekst");
                    }
                }
                else {
                    this.noteTekstField = value;
                    this.OnPropertyChanged("NoteTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BehandlerIdentifikator {
            get {
                return this.behandlerIdentifikatorField;
            }
            set {
                if ((object.ReferenceEquals(this.behandlerIdentifikatorField, null) != true)) {
                    if ((this.behandlerIdentifikatorField.Equals(value) != true)) {
                        this.behandlerIdentifikatorField = value;
                        this.OnPropertyChanged("BehandlerIdentifikator");
                    }
                }
                else {
                    this.behandlerIdentifikatorField = value;
                    this.OnPropertyChanged("BehandlerIdentifikator");
                }
            }
        }
    }
    
    /// <summary>
    /// Without Order, DataContractSerializer writes these members as BehandlerIdentifikator,
    /// DatoTid, DiagnoseStruktur, Item, LorbetecKode, ObjectReference, OverskriftTekst, SystemKode,
    /// Tekst, UUID.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="NoteStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class NoteStrukturType : PRINOMEXEntityBase<NoteStrukturType> {
        
        private string uUIDField;
        
        /// <summary>
        /// Typed as object, so DataContractSerializer records the runtime type along with the value
        /// and can only handle it when that type is among its known types; any object may be stored
        /// here.
        /// </summary>
        private object itemField;
        
        private string lorbetecKodeField;
        
        private string systemKodeField;
        
        private System.DateTime datoTidField;
        
        private string overskriftTekstField;
        
        private System.Collections.Generic.List<DiagnoseStrukturType> diagnoseStrukturField;
        
        private KompleksTekstType tekstField;
        
        private string objectReferenceField;
        
        private string behandlerIdentifikatorField;
        
        /// <summary>
        /// Only Tekst and DiagnoseStruktur get defaults; UUID, Item and the other strings start
        /// null, so the first assignment to each always raises the event.
        /// </summary>
        public NoteStrukturType() {
            this.tekstField = new KompleksTekstType();
            this.diagnoseStrukturField = new System.Collections.Generic.List<DiagnoseStrukturType>();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UUID {
            get {
                return this.uUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.uUIDField, null) != true)) {
                    if ((this.uUIDField.Equals(value) != true)) {
                        this.uUIDField = value;
                        this.OnPropertyChanged("UUID");
                    }
                }
                else {
                    this.uUIDField = value;
                    this.OnPropertyChanged("UUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                // Equals dispatches on the runtime type of the stored object: two boxed ints
                // holding 5 compare equal and nothing happens, while two separate instances of a
                // class without its own Equals compare by reference and count as a change.
                if ((object.ReferenceEquals(this.itemField, null) != true)) {
                    if ((this.itemField.Equals(value) != true)) {
                        this.itemField = value;
                        this.OnPropertyChanged("Item");
                    }
                }
                else {
                    this.itemField = value;
                    this.OnPropertyChanged("Item");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LorbetecKode {
            get {
                return this.lorbetecKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.lorbetecKodeField, null) != true)) {
                    if ((this.lorbetecKodeField.Equals(value) != true)) {
                        this.lorbetecKodeField = value;
                        this.OnPropertyChanged("LorbetecKode");
                    }
                }
                else {
                    this.lorbetecKodeField = value;
                    this.OnPropertyChanged("LorbetecKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemKode {
            get {
                return this.systemKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.systemKodeField, null) != true)) {
                    if ((this.systemKodeField.Equals(value) != true)) {
                        this.systemKodeField = value;
                        this.OnPropertyChanged("SystemKode");
                    }
                }
                else {
                    this.systemKodeField = value;
                    this.OnPropertyChanged("SystemKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DatoTid {
            get {
                return this.datoTidField;
            }
            set {
                // DatoTid has no Specified companion, so unlike the diagnosis dates it is always
                // part of the serialized output, including the default DateTime when nothing was
                // set.
                if ((this.datoTidField.Equals(value) != true)) {
                    this.datoTidField = value;
                    this.OnPropertyChanged("DatoTid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OverskriftTekst {
            get {
                return this.overskriftTekstField;
            }
            set {
                if ((object.ReferenceEquals(this.overskriftTekstField, null) != true)) {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<DiagnoseStrukturType> DiagnoseStruktur {
            get {
                return this.diagnoseStrukturField;
            }
            set {
                if ((object.ReferenceEquals(this.diagnoseStrukturField, null) != true)) {
                    // DiagnoseSamlingType uses the same DiagnoseStrukturType element type, so one
                    // diagnosis object can be held by a note and by a collection at once, and a
                    // change made through either reference is seen by both.
                    if ((this.diagnoseStrukturField.Equals(value) != true)) {
                        this.diagnoseStrukturField = value;
                        this.OnPropertyChanged("DiagnoseStruktur");
                    }
                }
                else {
                    this.diagnoseStrukturField = value;
                    this.OnPropertyChanged("DiagnoseStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KompleksTekstType Tekst {
            get {
                return this.tekstField;
            }
            set {
                // Tekst starts as the empty KompleksTekstType from the constructor, so this null
                // branch is reached only after a caller or a deserializer has left it null.
                if ((object.ReferenceEquals(this.tekstField, null) != true)) {
                    if ((this.tekstField.Equals(value) != true)) {
                        this.tekstField = value;
                        this.OnPropertyChanged("Tekst");
                    }
                }
                else {
                    this.tekstField = value;
                    this.OnPropertyChanged("Tekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectReference {
            get {
                return this.objectReferenceField;
            }
            set {
                if ((object.ReferenceEquals(this.objectReferenceField, null) != true)) {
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
        public string BehandlerIdentifikator {
            get {
                return this.behandlerIdentifikatorField;
            }
            set {
                if ((object.ReferenceEquals(this.behandlerIdentifikatorField, null) != true)) {
                    if ((this.behandlerIdentifikatorField.Equals(value) != true)) {
                        this.behandlerIdentifikatorField = value;
                        this.OnPropertyChanged("BehandlerIdentifikator");
                    }
                }
                else {
                    this.behandlerIdentifikatorField = value;
                    this.OnPropertyChanged("BehandlerIdentifikator");
                }
            }
        }
    }
    
    /// <summary>
    /// Wraps a single list so a group of notes travels as one contract element; it carries no data
    /// beyond that list.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="NoteSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class NoteSamlingType : PRINOMEXEntityBase<NoteSamlingType> {
        
        private System.Collections.Generic.List<NoteStrukturType> noteStrukturField;
        
        public NoteSamlingType() {
            this.noteStrukturField = new System.Collections.Generic.List<NoteStrukturType>();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<NoteStrukturType> NoteStruktur {
            get {
                return this.noteStrukturField;
            }
            set {
                // The constructor makes the list non-null, so the comparing branch runs unless
                // null was assigned earlier.
                if ((object.ReferenceEquals(this.noteStrukturField, null) != true)) {
                    if ((this.noteStrukturField.Equals(value) != true)) {
                        this.noteStrukturField = value;
                        this.OnPropertyChanged("NoteStruktur");
                    }
                }
                else {
                    this.noteStrukturField = value;
                    this.OnPropertyChanged("NoteStruktur");
                }
            }
        }
    }
    
    /// <summary>
    /// Holds plain strings under LinieTekst. CaveStrukturType does not reference this class; it
    /// keeps its comment lines in its own List&lt;string&gt;.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="KommentarLinieSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class KommentarLinieSamlingType : PRINOMEXEntityBase<KommentarLinieSamlingType> {
        
        private System.Collections.Generic.List<string> linieTekstField;
        
        public KommentarLinieSamlingType() {
            this.linieTekstField = new System.Collections.Generic.List<string>();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> LinieTekst {
            get {
                return this.linieTekstField;
            }
            set {
                if ((object.ReferenceEquals(this.linieTekstField, null) != true)) {
                    if ((this.linieTekstField.Equals(value) != true)) {
                        this.linieTekstField = value;
                        this.OnPropertyChanged("LinieTekst");
                    }
                }
                else {
                    this.linieTekstField = value;
                    this.OnPropertyChanged("LinieTekst");
                }
            }
        }
    }
    
    /// <summary>
    /// This class also carries XmlSerializer attributes, so under XmlSerializer its elements come
    /// out in Order 0 to 6 as numbered, while DataContractSerializer ignores those numbers and
    /// still sorts the DataMember properties alphabetically.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CaveStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class CaveStrukturType : PRINOMEXEntityBase<CaveStrukturType> {
        
        private string uUIDField;
        
        private System.DateTime startDatoField;
        
        private bool startDatoFieldSpecified;
        
        private System.DateTime slutDatoField;
        
        private bool slutDatoFieldSpecified;
        
        private KodeStrukturType allergiKodeStrukturField;
        
        private string overskriftTekstField;
        
        private System.Collections.Generic.List<string> kommentarLinieSamlingField;
        
        private string behandlerIdentifikatorField;
        
        /// <summary>
        /// Both defaults are created here, so under XmlSerializer the AllergiKodeStruktur element
        /// and an empty KommentarLinieSamling wrapper are written even when the caller never filled
        /// them.
        /// </summary>
        public CaveStrukturType() {
            this.kommentarLinieSamlingField = new System.Collections.Generic.List<string>();
            this.allergiKodeStrukturField = new KodeStrukturType();
        }
        
        /// <summary>
        /// XmlSerializer requires that once any member carries an Order, every serialized member
        /// does; a new property added here without one makes the serializer throw when it is built.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UUID {
            get {
                return this.uUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.uUIDField, null) != true)) {
                    if ((this.uUIDField.Equals(value) != true)) {
                        this.uUIDField = value;
                        this.OnPropertyChanged("UUID");
                    }
                }
                else {
                    this.uUIDField = value;
                    this.OnPropertyChanged("UUID");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartDato {
            get {
                return this.startDatoField;
            }
            set {
                if ((this.startDatoField.Equals(value) != true)) {
                    this.startDatoField = value;
                    this.OnPropertyChanged("StartDato");
                }
            }
        }
        
        /// <summary>
        /// XmlIgnore removes the flag from XmlSerializer's member list, which is why it needs no
        /// Order number; it only decides whether StartDato, at Order 1, is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartDatoSpecified {
            get {
                return this.startDatoFieldSpecified;
            }
            set {
                if ((this.startDatoFieldSpecified.Equals(value) != true)) {
                    this.startDatoFieldSpecified = value;
                    this.OnPropertyChanged("StartDatoSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SlutDato {
            get {
                return this.slutDatoField;
            }
            set {
                if ((this.slutDatoField.Equals(value) != true)) {
                    this.slutDatoField = value;
                    this.OnPropertyChanged("SlutDato");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SlutDatoSpecified {
            get {
                return this.slutDatoFieldSpecified;
            }
            set {
                if ((this.slutDatoFieldSpecified.Equals(value) != true)) {
                    this.slutDatoFieldSpecified = value;
                    this.OnPropertyChanged("SlutDatoSpecified");
                }
            }
        }
        
        /// <summary>
        /// Replacing this with an equal-but-separate KodeStrukturType may still raise the event,
        /// depending on the Equals that type exposes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KodeStrukturType AllergiKodeStruktur {
            get {
                return this.allergiKodeStrukturField;
            }
            set {
                if ((object.ReferenceEquals(this.allergiKodeStrukturField, null) != true)) {
                    if ((this.allergiKodeStrukturField.Equals(value) != true)) {
                        this.allergiKodeStrukturField = value;
                        this.OnPropertyChanged("AllergiKodeStruktur");
                    }
                }
                else {
                    this.allergiKodeStrukturField = value;
                    this.OnPropertyChanged("AllergiKodeStruktur");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OverskriftTekst {
            get {
                return this.overskriftTekstField;
            }
            set {
                if ((object.ReferenceEquals(this.overskriftTekstField, null) != true)) {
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
        /// XmlArray makes KommentarLinieSamling a wrapper element and XmlArrayItem names each entry
        /// LinieTekst, so a list of two lines becomes one KommentarLinieSamling element holding two
        /// LinieTekst elements. IsNullable=false means null entries get no xsi:nil element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LinieTekst", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> KommentarLinieSamling {
            get {
                return this.kommentarLinieSamlingField;
            }
            set {
                if ((object.ReferenceEquals(this.kommentarLinieSamlingField, null) != true)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BehandlerIdentifikator {
            get {
                return this.behandlerIdentifikatorField;
            }
            set {
                if ((object.ReferenceEquals(this.behandlerIdentifikatorField, null) != true)) {
                    if ((this.behandlerIdentifikatorField.Equals(value) != true)) {
                        this.behandlerIdentifikatorField = value;
                        this.OnPropertyChanged("BehandlerIdentifikator");
                    }
                }
                else {
                    this.behandlerIdentifikatorField = value;
                    this.OnPropertyChanged("BehandlerIdentifikator");
                }
            }
        }
    }
    
    /// <summary>
    /// Groups CaveStrukturType items into one contract element; the list starts empty and is
    /// replaced, not merged, when the setter is used.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CaveSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class CaveSamlingType : PRINOMEXEntityBase<CaveSamlingType> {
        
        private System.Collections.Generic.List<CaveStrukturType> caveStrukturField;
        
        public CaveSamlingType() {
            this.caveStrukturField = new System.Collections.Generic.List<CaveStrukturType>();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CaveStrukturType> CaveStruktur {
            get {
                return this.caveStrukturField;
            }
            set {
                if ((object.ReferenceEquals(this.caveStrukturField, null) != true)) {
                    if ((this.caveStrukturField.Equals(value) != true)) {
                        this.caveStrukturField = value;
                        this.OnPropertyChanged("CaveStruktur");
                    }
                }
                else {
                    this.caveStrukturField = value;
                    this.OnPropertyChanged("CaveStruktur");
                }
            }
        }
    }
    
    /// <summary>
    /// Carries the same DiagnoseStrukturType items a NoteStrukturType can hold, but as a standalone
    /// collection not tied to any note.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="DiagnoseSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class DiagnoseSamlingType : PRINOMEXEntityBase<DiagnoseSamlingType> {
        
        private System.Collections.Generic.List<DiagnoseStrukturType> diagnoseStrukturField;
        
        public DiagnoseSamlingType() {
            this.diagnoseStrukturField = new System.Collections.Generic.List<DiagnoseStrukturType>();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<DiagnoseStrukturType> DiagnoseStruktur {
            get {
                return this.diagnoseStrukturField;
            }
            set {
                if ((object.ReferenceEquals(this.diagnoseStrukturField, null) != true)) {
                    if ((this.diagnoseStrukturField.Equals(value) != true)) {
                        this.diagnoseStrukturField = value;
                        this.OnPropertyChanged("DiagnoseStruktur");
                    }
                }
                else {
                    this.diagnoseStrukturField = value;
                    this.OnPropertyChanged("DiagnoseStruktur");
                }
            }
        }
    }
    
    /// <summary>
    /// No constructor, so all three strings start null and the first assignment to each always
    /// raises the event, even when the value assigned is null.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AnalyseKodeStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class AnalyseKodeStrukturType : PRINOMEXEntityBase<AnalyseKodeStrukturType> {
        
        private string analyseTabelIdentifikatorField;
        
        private string analyseKodeIdentifikatorField;
        
        private string analyseKortNavnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AnalyseTabelIdentifikator {
            get {
                return this.analyseTabelIdentifikatorField;
            }
            set {
                if ((object.ReferenceEquals(this.analyseTabelIdentifikatorField, null) != true)) {
                    if ((this.analyseTabelIdentifikatorField.Equals(value) != true)) {
                        this.analyseTabelIdentifikatorField = value;
                        this.OnPropertyChanged("AnalyseTabelIdentifikator");
                    }
                }
                else {
                    this.analyseTabelIdentifikatorField = value;
                    this.OnPropertyChanged("AnalyseTabelIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AnalyseKodeIdentifikator {
            get {
                return this.analyseKodeIdentifikatorField;
            }
            set {
                if ((object.ReferenceEquals(this.analyseKodeIdentifikatorField, null) != true)) {
                    if ((this.analyseKodeIdentifikatorField.Equals(value) != true)) {
                        this.analyseKodeIdentifikatorField = value;
                        this.OnPropertyChanged("AnalyseKodeIdentifikator");
                    }
                }
                else {
                    this.analyseKodeIdentifikatorField = value;
                    this.OnPropertyChanged("AnalyseKodeIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AnalyseKortNavn {
            get {
                return this.analyseKortNavnField;
            }
            set {
                if ((object.ReferenceEquals(this.analyseKortNavnField, null) != true)) {
                    if ((this.analyseKortNavnField.Equals(value) != true)) {
                        this.analyseKortNavnField = value;
                        this.OnPropertyChanged("AnalyseKortNavn");
                    }
                }
                else {
                    this.analyseKortNavnField = value;
                    this.OnPropertyChanged("AnalyseKortNavn");
                }
            }
        }
    }
    
    /// <summary>
    /// ResultatTekst is a string, so a numeric result is kept as text; nothing here parses it or
    /// checks it against ResultatEnhedKode.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ResultatStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class ResultatStrukturType : PRINOMEXEntityBase<ResultatStrukturType> {
        
        private string resultatTekstField;
        
        private string resultatEnhedKodeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ResultatTekst {
            get {
                return this.resultatTekstField;
            }
            set {
                if ((object.ReferenceEquals(this.resultatTekstField, null) != true)) {
                    if ((this.resultatTekstField.Equals(value) != true)) {
                        this.resultatTekstField = value;
                        this.OnPropertyChanged("ResultatTekst");
                    }
                }
                else {
                    this.resultatTekstField = value;
                    this.OnPropertyChanged("ResultatTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ResultatEnhedKode {
            get {
                return this.resultatEnhedKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.resultatEnhedKodeField, null) != true)) {
                    if ((this.resultatEnhedKodeField.Equals(value) != true)) {
                        this.resultatEnhedKodeField = value;
                        this.OnPropertyChanged("ResultatEnhedKode");
                    }
                }
                else {
                    this.resultatEnhedKodeField = value;
                    this.OnPropertyChanged("ResultatEnhedKode");
                }
            }
        }
    }
}
