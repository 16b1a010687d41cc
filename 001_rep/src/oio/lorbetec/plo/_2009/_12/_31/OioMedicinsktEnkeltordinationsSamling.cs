/*
 * Models two serializable record types with change-notifying properties. The smaller one holds
 * four strings and has no constructor. The larger one combines an identifier string, a long
 * identifier, three DateTime values, a handler identifier, a list of DiagnoseStrukturType entries,
 * five text or quantity strings and an interval code. Every setter stores a value and calls
 * OnPropertyChanged with the property's name only when Equals reports a difference, and a null
 * reference field always takes the new value. The long identifier, the interval code and two of
 * the dates each have a bool ...Specified companion that XmlSerializer consults by naming
 * convention. Setters never update a value and its flag together, so callers must set both.
 */
namespace oio.lorbetec.plo._2009._12._31
{
    /// <summary>
    /// Has no constructor, so all four strings start null and the first assignment to each, null
    /// included, always raises OnPropertyChanged.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="PraeparatStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class PraeparatStrukturType : PRINOMEXEntityBase<PraeparatStrukturType>
    {
        
        private string praeparatVareNavnField;
        
        private string praeparatVareIdentifikatorField;
        
        /// <summary>
        /// Stored and compared as plain text; the setter checks no format.
        /// </summary>
        private string atcKodeField;
        
        private string praeparatFabrikantNavnField;

        [System.Runtime.Serialization.DataMember()]
        public string PraeparatVareNavn
        {
            get
            {
                return this.praeparatVareNavnField;
            }
            set
            {
                if ((this.praeparatVareNavnField != null))
                {
                    // Trace: with the field null, "x" is stored and announced; "x" again compares
                    // equal and is ignored; "y" is then stored and announced.
                    if ((this.praeparatVareNavnField.Equals(value) != true))
                    {
                        this.praeparatVareNavnField = value;
                        this.OnPropertyChanged("PraeparatVareNavn");
                    }
                }
                else
                {
                    this.praeparatVareNavnField = value;
                    this.OnPropertyChanged("PraeparatVareNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string PraeparatVareIdentifikator
        {
            get
            {
                return this.praeparatVareIdentifikatorField;
            }
            set
            {
                if ((this.praeparatVareIdentifikatorField != null))
                {
                    if ((this.praeparatVareIdentifikatorField.Equals(value) != true))
                    {
                        this.praeparatVareIdentifikatorField = value;
                        this.OnPropertyChanged("PraeparatVareIdentifikator");
                    }
                }
                else
                {
                    this.praeparatVareIdentifikatorField = value;
                    this.OnPropertyChanged("PraeparatVareIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string AtcKode
        {
            get
            {
                return this.atcKodeField;
            }
            set
            {
                if ((this.atcKodeField != null))
                {
                    // Case matters in the comparison: a lowercase variant of the stored text
                    // counts as a change.
                    if ((this.atcKodeField.Equals(value) != true))
                    {
                        this.atcKodeField = value;
                        this.OnPropertyChanged("AtcKode");
                    }
                }
                else
                {
                    this.atcKodeField = value;
                    this.OnPropertyChanged("AtcKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string PraeparatFabrikantNavn
        {
            get
            {
                return this.praeparatFabrikantNavnField;
            }
            set
            {
                if ((this.praeparatFabrikantNavnField != null))
                {
                    // As in the other three setters of this class, the name passed to
                    // OnPropertyChanged is a literal and must be kept in step with the property
                    // name.
                    if ((this.praeparatFabrikantNavnField.Equals(value) != true))
                    {
                        this.praeparatFabrikantNavnField = value;
                        this.OnPropertyChanged("PraeparatFabrikantNavn");
                    }
                }
                else
                {
                    this.praeparatFabrikantNavnField = value;
                    this.OnPropertyChanged("PraeparatFabrikantNavn");
                }
            }
        }
    }
    
    /// <summary>
    /// Of its three DateTime members, only Dato has no Specified companion, so XmlSerializer always
    /// writes Dato, using DateTime's default if it was never set. Its DataMember attributes have no
    /// Order, so DataContractSerializer writes them alphabetically, flags included.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="MedicinEnkeltOrdinationStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class MedicinEnkeltOrdinationStrukturType : PRINOMEXEntityBase<MedicinEnkeltOrdinationStrukturType>
    {
        
        private string uUIDField;
        
        /// <summary>
        /// Starts at 0 and is written by XmlSerializer only while its Specified flag is true.
        /// </summary>
        private long fMKPraeparatOrdinationIdentifikatorField;
        
        /// <summary>
        /// Presence flag for the long identifier; it is false until set and changes independently
        /// of the identifier.
        /// </summary>
        private bool fMKPraeparatOrdinationIdentifikatorFieldSpecified;
        
        private System.DateTime datoField;
        
        private string behandlerIdentifikatorField;
        
        /// <summary>
        /// Created empty by the constructor and exposed as the live list.
        /// </summary>
        private System.Collections.Generic.List<DiagnoseStrukturType> diagnoseStrukturField;
        
        private string indikationNavnField;
        
        private string doseringsMoensterTekstField;
        
        private string pakningsAntalKvantitetField;
        
        private string genudleveringsAntalKvantitetField;
        
        /// <summary>
        /// Stored as text alongside the separately typed interval code; nothing here checks that
        /// the two agree.
        /// </summary>
        private string genudleveringsIntervalKvantitetField;
        
        private GenudleveringsIntervalKodeType genudleveringsIntervalKodeField;
        
        private bool genudleveringsIntervalKodeFieldSpecified;
        
        private System.DateTime startDatoField;
        
        private bool startDatoFieldSpecified;
        
        private System.DateTime slutDatoField;
        
        /// <summary>
        /// Starts false, so a new instance's SlutDato is omitted by XmlSerializer until a caller
        /// sets this flag.
        /// </summary>
        private bool slutDatoFieldSpecified;

        /// <summary>
        /// Only the DiagnoseStruktur list is created; strings start null, and the long, the
        /// DateTimes, the code and the flags start at their defaults. DataContractSerializer does
        /// not run this constructor, so the list comes back null when the payload lacks it.
        /// </summary>
        public MedicinEnkeltOrdinationStrukturType()
        {
            this.diagnoseStrukturField = new System.Collections.Generic.List<DiagnoseStrukturType>();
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
                    // When no UUID is held yet, the value is taken without comparison, so the
                    // first assignment always announces.
                    this.uUIDField = value;
                    this.OnPropertyChanged("UUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public long FMKPraeparatOrdinationIdentifikator
        {
            get
            {
                return this.fMKPraeparatOrdinationIdentifikatorField;
            }
            set
            {
                // long.Equals compares values. On a new instance, assigning 0 matches the default,
                // so nothing is stored or announced and the Specified flag stays false.
                if ((this.fMKPraeparatOrdinationIdentifikatorField.Equals(value) != true))
                {
                    this.fMKPraeparatOrdinationIdentifikatorField = value;
                    this.OnPropertyChanged("FMKPraeparatOrdinationIdentifikator");
                }
            }
        }
        
        /// <summary>
        /// XmlIgnore stops XmlSerializer from writing the flag itself, but XmlSerializer uses it to
        /// decide whether FMKPraeparatOrdinationIdentifikator is written, and sets it true when
        /// reading that element. DataContractSerializer ignores XmlIgnore and writes the flag as
        /// its own member.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public bool FMKPraeparatOrdinationIdentifikatorSpecified
        {
            get
            {
                return this.fMKPraeparatOrdinationIdentifikatorFieldSpecified;
            }
            set
            {
                // Clearing the flag keeps the stored identifier, so setting it true again brings
                // back the old number.
                if ((this.fMKPraeparatOrdinationIdentifikatorFieldSpecified.Equals(value) != true))
                {
                    this.fMKPraeparatOrdinationIdentifikatorFieldSpecified = value;
                    this.OnPropertyChanged("FMKPraeparatOrdinationIdentifikatorSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public System.DateTime Dato
        {
            get
            {
                return this.datoField;
            }
            set
            {
                // Compared by ticks, so the same moment expressed with another DateTimeKind is
                // treated as unchanged.
                if ((this.datoField.Equals(value) != true))
                {
                    this.datoField = value;
                    this.OnPropertyChanged("Dato");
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
                    if ((this.behandlerIdentifikatorField.Equals(value) != true))
                    {
                        this.behandlerIdentifikatorField = value;
                        this.OnPropertyChanged("BehandlerIdentifikator");
                    }
                }
                else
                {
                    // Same guard as the other strings; "" and null differ, so switching between
                    // them announces each time.
                    this.behandlerIdentifikatorField = value;
                    this.OnPropertyChanged("BehandlerIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<DiagnoseStrukturType> DiagnoseStruktur
        {
            get
            {
                return this.diagnoseStrukturField;
            }
            set
            {
                if ((this.diagnoseStrukturField != null))
                {
                    // Reference comparison: a new list with the same entries still announces,
                    // while edits made through the getter do not.
                    if ((this.diagnoseStrukturField.Equals(value) != true))
                    {
                        this.diagnoseStrukturField = value;
                        this.OnPropertyChanged("DiagnoseStruktur");
                    }
                }
                else
                {
                    // Setting a list over a null field always announces, even if the new value is
                    // null too.
                    this.diagnoseStrukturField = value;
                    this.OnPropertyChanged("DiagnoseStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string IndikationNavn
        {
            get
            {
                return this.indikationNavnField;
            }
            set
            {
                if ((this.indikationNavnField != null))
                {
                    // Null over a stored string: string.Equals(null) is false, so null is stored
                    // and announced.
                    if ((this.indikationNavnField.Equals(value) != true))
                    {
                        this.indikationNavnField = value;
                        this.OnPropertyChanged("IndikationNavn");
                    }
                }
                else
                {
                    this.indikationNavnField = value;
                    this.OnPropertyChanged("IndikationNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string DoseringsMoensterTekst
        {
            get
            {
                return this.doseringsMoensterTekstField;
            }
            set
            {
                if ((this.doseringsMoensterTekstField != null))
                {
                    // Kept as free text; nothing parses or checks it before storing.
                    if ((this.doseringsMoensterTekstField.Equals(value) != true))
                    {
                        this.doseringsMoensterTekstField = value;
                        this.OnPropertyChanged("DoseringsMoensterTekst");
                    }
                }
                else
                {
                    this.doseringsMoensterTekstField = value;
                    this.OnPropertyChanged("DoseringsMoensterTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string PakningsAntalKvantitet
        {
            get
            {
                return this.pakningsAntalKvantitetField;
            }
            set
            {
                if ((this.pakningsAntalKvantitetField != null))
                {
                    // A quantity held as a string is compared textually: "2" over "02" counts as a
                    // change and is announced.
                    if ((this.pakningsAntalKvantitetField.Equals(value) != true))
                    {
                        this.pakningsAntalKvantitetField = value;
                        this.OnPropertyChanged("PakningsAntalKvantitet");
                    }
                }
                else
                {
                    this.pakningsAntalKvantitetField = value;
                    this.OnPropertyChanged("PakningsAntalKvantitet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string GenudleveringsAntalKvantitet
        {
            get
            {
                return this.genudleveringsAntalKvantitetField;
            }
            set
            {
                if ((this.genudleveringsAntalKvantitetField != null))
                {
                    // As with PakningsAntalKvantitet, the value is not parsed, so non-numeric text
                    // is accepted.
                    if ((this.genudleveringsAntalKvantitetField.Equals(value) != true))
                    {
                        this.genudleveringsAntalKvantitetField = value;
                        this.OnPropertyChanged("GenudleveringsAntalKvantitet");
                    }
                }
                else
                {
                    this.genudleveringsAntalKvantitetField = value;
                    this.OnPropertyChanged("GenudleveringsAntalKvantitet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public string GenudleveringsIntervalKvantitet
        {
            get
            {
                return this.genudleveringsIntervalKvantitetField;
            }
            set
            {
                if ((this.genudleveringsIntervalKvantitetField != null))
                {
                    if ((this.genudleveringsIntervalKvantitetField.Equals(value) != true))
                    {
                        this.genudleveringsIntervalKvantitetField = value;
                        this.OnPropertyChanged("GenudleveringsIntervalKvantitet");
                    }
                }
                else
                {
                    // Free-text count beside the typed code; "1" and " 1" differ, since nothing is
                    // trimmed.
                    this.genudleveringsIntervalKvantitetField = value;
                    this.OnPropertyChanged("GenudleveringsIntervalKvantitet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public GenudleveringsIntervalKodeType GenudleveringsIntervalKode
        {
            get
            {
                return this.genudleveringsIntervalKodeField;
            }
            set
            {
                // Storing a code leaves GenudleveringsIntervalKodeSpecified unchanged; while that
                // flag is false, XmlSerializer omits the code.
                if ((this.genudleveringsIntervalKodeField.Equals(value) != true))
                {
                    this.genudleveringsIntervalKodeField = value;
                    this.OnPropertyChanged("GenudleveringsIntervalKode");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public bool GenudleveringsIntervalKodeSpecified
        {
            get
            {
                return this.genudleveringsIntervalKodeFieldSpecified;
            }
            set
            {
                // Assigning the current flag value is a no-op, as for every value-typed member
                // here.
                if ((this.genudleveringsIntervalKodeFieldSpecified.Equals(value) != true))
                {
                    this.genudleveringsIntervalKodeFieldSpecified = value;
                    this.OnPropertyChanged("GenudleveringsIntervalKodeSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public System.DateTime StartDato
        {
            get
            {
                return this.startDatoField;
            }
            set
            {
                // Example: setting StartDato on a new instance stores and announces it, but
                // StartDatoSpecified stays false, so XmlSerializer writes no StartDato element
                // until the flag is set.
                if ((this.startDatoField.Equals(value) != true))
                {
                    this.startDatoField = value;
                    this.OnPropertyChanged("StartDato");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public bool StartDatoSpecified
        {
            get
            {
                return this.startDatoFieldSpecified;
            }
            set
            {
                // Clearing the flag does not reset StartDato; setting it true again writes the
                // previously stored date.
                if ((this.startDatoFieldSpecified.Equals(value) != true))
                {
                    this.startDatoFieldSpecified = value;
                    this.OnPropertyChanged("StartDatoSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public System.DateTime SlutDato
        {
            get
            {
                return this.slutDatoField;
            }
            set
            {
                // No check relates SlutDato to StartDato; any pair of dates is stored as given.
                if ((this.slutDatoField.Equals(value) != true))
                {
                    this.slutDatoField = value;
                    this.OnPropertyChanged("SlutDato");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public bool SlutDatoSpecified
        {
            get
            {
                return this.slutDatoFieldSpecified;
            }
            set
            {
                // Independent of SlutDato like the other flags; under DataContractSerializer the
                // flag travels as a separate member next to the date.
                if ((this.slutDatoFieldSpecified.Equals(value) != true))
                {
                    this.slutDatoFieldSpecified = value;
                    this.OnPropertyChanged("SlutDatoSpecified");
                }
            }
        }
    }
}
