/*
 * Models a serializable lab record and a container holding a list of such records. A record
 * combines an identifier string, a timestamp, a category code with its own presence flag, a nested
 * code object, a result object, a nested text object, a list of strings, a bool flag and eleven
 * further strings. Every setter compares the incoming value with the stored one via Equals and,
 * only on a difference, stores it and calls OnPropertyChanged with the property's name. A
 * reference-typed field that is still null skips the comparison. The record's constructor
 * pre-creates the list and the three nested objects, while strings start null and value types
 * start at their defaults.
 */
namespace oio.lorbetec.plo._2009._12._31
{
    /// <summary>
    /// None of its twenty DataMember attributes sets an Order, so DataContractSerializer writes
    /// them in ordinal alphabetical order, from AlarmIndikator first to UUID last, rather than in
    /// declaration order. There are no XmlSerializer ordering attributes either.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LabSkemaStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class LabSkemaStrukturType : PRINOMEXEntityBase<LabSkemaStrukturType>
    {
        
        private string uUIDField;
        
        /// <summary>
        /// A DateTime, so it cannot be null and starts at DateTime's default; it has no presence
        /// flag, so XmlSerializer always writes it.
        /// </summary>
        private System.DateTime datoTidField;
        
        private LabKategoriKodeType labKategoriKodeField;

        /// <summary>
        /// Presence flag for labKategoriKodeField; false on a new instance and left untouched by
        /// the LabKategoriKode setter.
        /// </summary>
        private bool labKategoriKodeFieldSpecified;

        /// <summary>
        /// Pre-created by the constructor, like resultatStrukturField and tekstField, so the getter
        /// returns an object that can be filled in place.
        /// </summary>
        private AnalyseKodeStrukturType analyseKodeStrukturField;
        
        private string langtNavnTekstField;
        
        private string rekvirentNavnField;
        
        private string rekvisitionsIdentifikatorField;
        
        private string labSvarAfsenderNavnField;
        
        private string producentKodeField;
        
        private string producentNavnField;
        
        private ResultatStrukturType resultatStrukturField;
        
        private string referenceTekstField;
        
        private string minRefTekstField;
        
        private string maxRefTekstField;
        
        private string alarmIndikatorField;
        
        private KompleksTekstType tekstField;
        
        private string behandlerIdentifikatorField;
        
        /// <summary>
        /// Created empty by the constructor; the setter swaps the whole list, and edits made
        /// through the getter go unannounced.
        /// </summary>
        private System.Collections.Generic.List<string> objectReferenceField;
        
        /// <summary>
        /// Starts false, so assigning false to a new record stores nothing and raises no
        /// notification.
        /// </summary>
        private bool endeligtSvarIndikatorField;

        /// <summary>
        /// Initializes only the reference members that can be filled in place: the string list and
        /// the three nested objects. DataContractSerializer bypasses this constructor on
        /// deserialization, so any of these four that is missing from the payload comes back null.
        /// </summary>
        public LabSkemaStrukturType()
        {
            this.objectReferenceField = new System.Collections.Generic.List<string>();
            this.tekstField = new KompleksTekstType();
            this.resultatStrukturField = new ResultatStrukturType();
            this.analyseKodeStrukturField = new AnalyseKodeStrukturType();
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string UUID
        {
            get
            {
                return this.uUIDField;
            }
            set
            {
                // Strings compare by content, so a different string object holding the same
                // characters counts as unchanged.
                if ((this.uUIDField != null))
                {
                    if ((this.uUIDField.Equals(value) != true))
                    {
                        this.uUIDField = value;
                        this.OnPropertyChanged("UUID");
                    }
                }
                else
                {
                    this.uUIDField = value;
                    this.OnPropertyChanged("UUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public System.DateTime DatoTid
        {
            get
            {
                return this.datoTidField;
            }
            set
            {
                // Assigning DateTime's default to a new record matches the stored default, so
                // nothing is announced; any other instant is stored.
                if ((this.datoTidField.Equals(value) != true))
                {
                    this.datoTidField = value;
                    this.OnPropertyChanged("DatoTid");
                }
            }
        }

        [System.Runtime.Serialization.DataMember()]
        public LabKategoriKodeType LabKategoriKode
        {
            get
            {
                return this.labKategoriKodeField;
            }
            set
            {
                // Setting the code leaves LabKategoriKodeSpecified as it was, so a caller who
                // wants the code written by XmlSerializer must also set the flag to true.
                if ((this.labKategoriKodeField.Equals(value) != true))
                {
                    this.labKategoriKodeField = value;
                    this.OnPropertyChanged("LabKategoriKode");
                }
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag from being written as an element by XmlSerializer. Under the
        /// ...Specified naming convention, XmlSerializer still consults it: false omits
        /// LabKategoriKode on write, and reading sets it true when the element is present.
        /// DataContractSerializer ignores XmlIgnore and serializes the flag as an ordinary member.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public bool LabKategoriKodeSpecified
        {
            get
            {
                return this.labKategoriKodeFieldSpecified;
            }
            set
            {
                if ((this.labKategoriKodeFieldSpecified.Equals(value) != true))
                {
                    this.labKategoriKodeFieldSpecified = value;
                    this.OnPropertyChanged("LabKategoriKodeSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public AnalyseKodeStrukturType AnalyseKodeStruktur
        {
            get
            {
                return this.analyseKodeStrukturField;
            }
            set
            {
                // Assigning null replaces the pre-created object. From then on the field is null,
                // so every later assignment, null included, is stored and announced without
                // comparison until a non-null value lands.
                if ((this.analyseKodeStrukturField != null))
                {
                    // Whether a replacement with equal content counts as a change depends on the
                    // Equals that AnalyseKodeStrukturType defines.
                    if ((this.analyseKodeStrukturField.Equals(value) != true))
                    {
                        this.analyseKodeStrukturField = value;
                        this.OnPropertyChanged("AnalyseKodeStruktur");
                    }
                }
                else
                {
                    this.analyseKodeStrukturField = value;
                    this.OnPropertyChanged("AnalyseKodeStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string LangtNavnTekst
        {
            get
            {
                return this.langtNavnTekstField;
            }
            set
            {
                if ((this.langtNavnTekstField != null))
                {
                    // A null value is handled here: string.Equals(null) returns false, so null
                    // over "x" is stored and announced.
                    if ((this.langtNavnTekstField.Equals(value) != true))
                    {
                        this.langtNavnTekstField = value;
                        this.OnPropertyChanged("LangtNavnTekst");
                    }
                }
                else
                {
                    this.langtNavnTekstField = value;
                    this.OnPropertyChanged("LangtNavnTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string RekvirentNavn
        {
            get
            {
                return this.rekvirentNavnField;
            }
            set
            {
                if ((this.rekvirentNavnField != null))
                {
                    // Trace: with the field null, "a" is stored and announced; assigning "a" again
                    // compares equal and does nothing; assigning null then stores and announces.
                    if ((this.rekvirentNavnField.Equals(value) != true))
                    {
                        this.rekvirentNavnField = value;
                        this.OnPropertyChanged("RekvirentNavn");
                    }
                }
                else
                {
                    this.rekvirentNavnField = value;
                    this.OnPropertyChanged("RekvirentNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string RekvisitionsIdentifikator
        {
            get
            {
                return this.rekvisitionsIdentifikatorField;
            }
            set
            {
                if ((this.rekvisitionsIdentifikatorField != null))
                {
                    // A value differing only in case or trailing spaces is a change, since nothing
                    // is trimmed or normalized before the comparison.
                    if ((this.rekvisitionsIdentifikatorField.Equals(value) != true))
                    {
                        this.rekvisitionsIdentifikatorField = value;
                        this.OnPropertyChanged("RekvisitionsIdentifikator");
                    }
                }
                else
                {
                    this.rekvisitionsIdentifikatorField = value;
                    this.OnPropertyChanged("RekvisitionsIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string LabSvarAfsenderNavn
        {
            get
            {
                return this.labSvarAfsenderNavnField;
            }
            set
            {
                if ((this.labSvarAfsenderNavnField != null))
                {
                    // Stored exactly as given; the setter performs no validation, so empty strings
                    // are kept and compared like any other value.
                    if ((this.labSvarAfsenderNavnField.Equals(value) != true))
                    {
                        this.labSvarAfsenderNavnField = value;
                        this.OnPropertyChanged("LabSvarAfsenderNavn");
                    }
                }
                else
                {
                    this.labSvarAfsenderNavnField = value;
                    this.OnPropertyChanged("LabSvarAfsenderNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string ProducentKode
        {
            get
            {
                return this.producentKodeField;
            }
            set
            {
                if ((this.producentKodeField != null))
                {
                    // Kept as text, so "07" and "7" are distinct values to this setter.
                    if ((this.producentKodeField.Equals(value) != true))
                    {
                        this.producentKodeField = value;
                        this.OnPropertyChanged("ProducentKode");
                    }
                }
                else
                {
                    this.producentKodeField = value;
                    this.OnPropertyChanged("ProducentKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string ProducentNavn
        {
            get
            {
                return this.producentNavnField;
            }
            set
            {
                if ((this.producentNavnField != null))
                {
                    // The announced name matches this property; copying this setter for a new
                    // property means changing both the field and the literal.
                    if ((this.producentNavnField.Equals(value) != true))
                    {
                        this.producentNavnField = value;
                        this.OnPropertyChanged("ProducentNavn");
                    }
                }
                else
                {
                    this.producentNavnField = value;
                    this.OnPropertyChanged("ProducentNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public ResultatStrukturType ResultatStruktur
        {
            get
            {
                return this.resultatStrukturField;
            }
            set
            {
                if ((this.resultatStrukturField != null))
                {
                    // Comparison uses ResultatStrukturType's own Equals; any differing assignment
                    // replaces the pre-created instance rather than updating it.
                    if ((this.resultatStrukturField.Equals(value) != true))
                    {
                        this.resultatStrukturField = value;
                        this.OnPropertyChanged("ResultatStruktur");
                    }
                }
                else
                {
                    this.resultatStrukturField = value;
                    this.OnPropertyChanged("ResultatStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string ReferenceTekst
        {
            get
            {
                return this.referenceTekstField;
            }
            set
            {
                if ((this.referenceTekstField != null))
                {
                    // Plain string with the standard guard; nothing here ties it to MinRefTekst or
                    // MaxRefTekst.
                    if ((this.referenceTekstField.Equals(value) != true))
                    {
                        this.referenceTekstField = value;
                        this.OnPropertyChanged("ReferenceTekst");
                    }
                }
                else
                {
                    this.referenceTekstField = value;
                    this.OnPropertyChanged("ReferenceTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string MinRefTekst
        {
            get
            {
                return this.minRefTekstField;
            }
            set
            {
                if ((this.minRefTekstField != null))
                {
                    // MinRefTekst and MaxRefTekst are independent strings; nothing here compares
                    // them to each other or parses them as numbers.
                    if ((this.minRefTekstField.Equals(value) != true))
                    {
                        this.minRefTekstField = value;
                        this.OnPropertyChanged("MinRefTekst");
                    }
                }
                else
                {
                    this.minRefTekstField = value;
                    this.OnPropertyChanged("MinRefTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string MaxRefTekst
        {
            get
            {
                return this.maxRefTekstField;
            }
            set
            {
                if ((this.maxRefTekstField != null))
                {
                    if ((this.maxRefTekstField.Equals(value) != true))
                    {
                        this.maxRefTekstField = value;
                        this.OnPropertyChanged("MaxRefTekst");
                    }
                }
                else
                {
                    this.maxRefTekstField = value;
                    this.OnPropertyChanged("MaxRefTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string AlarmIndikator
        {
            get
            {
                return this.alarmIndikatorField;
            }
            set
            {
                if ((this.alarmIndikatorField != null))
                {
                    // Held as a string rather than a bool, so any text is accepted and compared
                    // literally.
                    if ((this.alarmIndikatorField.Equals(value) != true))
                    {
                        this.alarmIndikatorField = value;
                        this.OnPropertyChanged("AlarmIndikator");
                    }
                }
                else
                {
                    this.alarmIndikatorField = value;
                    this.OnPropertyChanged("AlarmIndikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public KompleksTekstType Tekst
        {
            get
            {
                return this.tekstField;
            }
            set
            {
                if ((this.tekstField != null))
                {
                    // Because the constructor pre-creates the object, the compare branch is the
                    // normal path; the null branch is reached only after null has been assigned.
                    if ((this.tekstField.Equals(value) != true))
                    {
                        this.tekstField = value;
                        this.OnPropertyChanged("Tekst");
                    }
                }
                else
                {
                    this.tekstField = value;
                    this.OnPropertyChanged("Tekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string BehandlerIdentifikator
        {
            get
            {
                return this.behandlerIdentifikatorField;
            }
            set
            {
                if ((this.behandlerIdentifikatorField != null))
                {
                    // An empty string and null are distinct here: "" over null stores and
                    // announces, and so does null over "".
                    if ((this.behandlerIdentifikatorField.Equals(value) != true))
                    {
                        this.behandlerIdentifikatorField = value;
                        this.OnPropertyChanged("BehandlerIdentifikator");
                    }
                }
                else
                {
                    this.behandlerIdentifikatorField = value;
                    this.OnPropertyChanged("BehandlerIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<string> ObjectReference
        {
            get
            {
                return this.objectReferenceField;
            }
            set
            {
                if ((this.objectReferenceField != null))
                {
                    // Reference comparison on the list: passing back the list obtained from the
                    // getter is a no-op even if its contents were edited.
                    if ((this.objectReferenceField.Equals(value) != true))
                    {
                        this.objectReferenceField = value;
                        this.OnPropertyChanged("ObjectReference");
                    }
                }
                else
                {
                    this.objectReferenceField = value;
                    this.OnPropertyChanged("ObjectReference");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public bool EndeligtSvarIndikator
        {
            get
            {
                return this.endeligtSvarIndikatorField;
            }
            set
            {
                // bool.Equals compares values, so switching between true and false always
                // announces, and repeating the current value never does.
                if ((this.endeligtSvarIndikatorField.Equals(value) != true))
                {
                    this.endeligtSvarIndikatorField = value;
                    this.OnPropertyChanged("EndeligtSvarIndikator");
                }
            }
        }
    }
    
    /// <summary>
    /// Container of lab records; it pre-creates its list and otherwise follows the same setter rule
    /// as the record.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LabSkemaSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class LabSkemaSamlingType : PRINOMEXEntityBase<LabSkemaSamlingType>
    {
        
        private System.Collections.Generic.List<LabSkemaStrukturType> labSkemaStrukturField;

        /// <summary>
        /// Only the list is created here; under DataContractSerializer a payload without
        /// LabSkemaStruktur leaves it null.
        /// </summary>
        public LabSkemaSamlingType()
        {
            this.labSkemaStrukturField = new System.Collections.Generic.List<LabSkemaStrukturType>();
        }

        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<LabSkemaStrukturType> LabSkemaStruktur
        {
            get
            {
                return this.labSkemaStrukturField;
            }
            set
            {
                if ((this.labSkemaStrukturField != null))
                {
                    // Replacing the list with one of equal contents still announces, because List
                    // compares by reference.
                    if ((this.labSkemaStrukturField.Equals(value) != true))
                    {
                        this.labSkemaStrukturField = value;
                        this.OnPropertyChanged("LabSkemaStruktur");
                    }
                }
                else
                {
                    this.labSkemaStrukturField = value;
                    this.OnPropertyChanged("LabSkemaStruktur");
                }
            }
        }
    }
}
