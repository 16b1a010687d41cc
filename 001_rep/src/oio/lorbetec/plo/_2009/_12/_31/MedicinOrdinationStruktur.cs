/*
 * Defines serializable classes in which MedicinOrdinationStrukturType combines a
 * PraeparatStruktur, a status code, several string members, an FMKPraeparatIdentifikator long with
 * its Specified flag and a list of MedicinEnkeltOrdinationStrukturType, while
 * MedicinOrdinationSamlingType holds a list of MedicinOrdinationStrukturType. Each setter stores a
 * new value and passes its member name to the base class's OnPropertyChanged only when the value
 * differs from the stored one or the stored one is null. Constructors create the nested structure
 * and lists up front. The string members are free text, and no parsing or format check happens
 * here.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Xml.Serialization;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="MedicinOrdinationStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class MedicinOrdinationStrukturType : PRINOMEXEntityBase<MedicinOrdinationStrukturType> {
        
        /// <summary>
        /// Created by the constructor, so PraeparatStruktur is non-null on a new instance until a
        /// caller assigns null.
        /// </summary>
        private PraeparatStrukturType praeparatStrukturField;
        
        /// <summary>
        /// Set through a setter that calls Equals on the stored value directly, without the null
        /// branch the string setters use.
        /// </summary>
        private MedicinOrdinationStatusKodeType medicinOrdinationStatusKodeField;
        
        private string medicinDispenseringTekstField;
        
        /// <summary>
        /// Defaults to 0, and a caller can also set 0 deliberately, so
        /// fMKPraeparatIdentifikatorFieldSpecified, not this number, tells XmlSerializer whether a
        /// value is present.
        /// </summary>
        private long fMKPraeparatIdentifikatorField;
        
        /// <summary>
        /// False until set, so XmlSerializer omits FMKPraeparatIdentifikator, while
        /// DataContractSerializer still writes both the number and the flag.
        /// </summary>
        private bool fMKPraeparatIdentifikatorFieldSpecified;
        
        /// <summary>
        /// MedicinStyrkeTekst and the three MedicinPak* members below are plain strings with no
        /// format rule enforced in this class.
        /// </summary>
        private string medicinStyrkeTekstField;
        
        private string medicinPakningStoerrelseTekstField;
        
        private string medicinPakkeEnhedTekstField;
        
        private string medicinPakkeFormTekstField;
        
        private System.Collections.Generic.List<MedicinEnkeltOrdinationStrukturType> medicinEnkeltOrdinationStrukturField;
        
        /// <summary>
        /// Both objects are created here so a new instance can be filled at once;
        /// DataContractSerializer bypasses constructors, so instances it creates can hold null here
        /// if the data omits these members.
        /// </summary>
        public MedicinOrdinationStrukturType() {
            this.medicinEnkeltOrdinationStrukturField = new System.Collections.Generic.List<MedicinEnkeltOrdinationStrukturType>();
            this.praeparatStrukturField = new PraeparatStrukturType();
        }
        
        /// <summary>
        /// With no Order given, DataContractSerializer writes members alphabetically, so
        /// FMKPraeparatIdentifikator comes first and PraeparatStruktur comes last.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PraeparatStrukturType PraeparatStruktur {
            get {
                return this.praeparatStrukturField;
            }
            set {
                if ((this.praeparatStrukturField != null)) {
                    // Equality is whatever PraeparatStrukturType.Equals defines; with reference
                    // equality, assigning a separate but identical structure raises a change.
                    if ((this.praeparatStrukturField.Equals(value) != true)) {
                        this.praeparatStrukturField = value;
                        this.OnPropertyChanged("PraeparatStruktur");
                    }
                }
                else {
                    this.praeparatStrukturField = value;
                    this.OnPropertyChanged("PraeparatStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MedicinOrdinationStatusKodeType MedicinOrdinationStatusKode {
            get {
                return this.medicinOrdinationStatusKodeField;
            }
            set {
                if ((this.medicinOrdinationStatusKodeField.Equals(value) != true)) {
                    this.medicinOrdinationStatusKodeField = value;
                    this.OnPropertyChanged("MedicinOrdinationStatusKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MedicinDispenseringTekst {
            get {
                return this.medicinDispenseringTekstField;
            }
            set {
                if ((this.medicinDispenseringTekstField != null)) {
                    // Ordinal comparison: "1 tablet" and "1 Tablet" differ, so switching between
                    // them raises a change.
                    if ((this.medicinDispenseringTekstField.Equals(value) != true)) {
                        this.medicinDispenseringTekstField = value;
                        this.OnPropertyChanged("MedicinDispenseringTekst");
                    }
                }
                else {
                    this.medicinDispenseringTekstField = value;
                    this.OnPropertyChanged("MedicinDispenseringTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long FMKPraeparatIdentifikator {
            get {
                return this.fMKPraeparatIdentifikatorField;
            }
            set {
                // long.Equals compares values, so setting 0 on a new instance raises nothing
                // because 0 is already stored.
                if ((this.fMKPraeparatIdentifikatorField.Equals(value) != true)) {
                    this.fMKPraeparatIdentifikatorField = value;
                    this.OnPropertyChanged("FMKPraeparatIdentifikator");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool FMKPraeparatIdentifikatorSpecified {
            get {
                return this.fMKPraeparatIdentifikatorFieldSpecified;
            }
            set {
                // Changing the flag notifies separately from the identifier, so setting both
                // raises two notifications when both change.
                if ((this.fMKPraeparatIdentifikatorFieldSpecified.Equals(value) != true)) {
                    this.fMKPraeparatIdentifikatorFieldSpecified = value;
                    this.OnPropertyChanged("FMKPraeparatIdentifikatorSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MedicinStyrkeTekst {
            get {
                return this.medicinStyrkeTekstField;
            }
            set {
                if ((this.medicinStyrkeTekstField != null)) {
                    if ((this.medicinStyrkeTekstField.Equals(value) != true)) {
                        this.medicinStyrkeTekstField = value;
                        this.OnPropertyChanged("MedicinStyrkeTekst");
                    }
                }
                else {
                    this.medicinStyrkeTekstField = value;
                    this.OnPropertyChanged("MedicinStyrkeTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MedicinPakningStoerrelseTekst {
            get {
                return this.medicinPakningStoerrelseTekstField;
            }
            set {
                if ((this.medicinPakningStoerrelseTekstField != null)) {
                    if ((this.medicinPakningStoerrelseTekstField.Equals(value) != true)) {
                        this.medicinPakningStoerrelseTekstField = value;
                        this.OnPropertyChanged("MedicinPakningStoerrelseTekst");
                    }
                }
                else {
                    this.medicinPakningStoerrelseTekstField = value;
                    this.OnPropertyChanged("MedicinPakningStoerrelseTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MedicinPakkeEnhedTekst {
            get {
                return this.medicinPakkeEnhedTekstField;
            }
            set {
                if ((this.medicinPakkeEnhedTekstField != null)) {
                    if ((this.medicinPakkeEnhedTekstField.Equals(value) != true)) {
                        this.medicinPakkeEnhedTekstField = value;
                        this.OnPropertyChanged("MedicinPakkeEnhedTekst");
                    }
                }
                else {
                    this.medicinPakkeEnhedTekstField = value;
                    this.OnPropertyChanged("MedicinPakkeEnhedTekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MedicinPakkeFormTekst {
            get {
                return this.medicinPakkeFormTekstField;
            }
            set {
                if ((this.medicinPakkeFormTekstField != null)) {
                    if ((this.medicinPakkeFormTekstField.Equals(value) != true)) {
                        this.medicinPakkeFormTekstField = value;
                        this.OnPropertyChanged("MedicinPakkeFormTekst");
                    }
                }
                else {
                    this.medicinPakkeFormTekstField = value;
                    this.OnPropertyChanged("MedicinPakkeFormTekst");
                }
            }
        }
        
        /// <summary>
        /// Created empty by the constructor so entries can be added directly.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MedicinEnkeltOrdinationStrukturType> MedicinEnkeltOrdinationStruktur {
            get {
                return this.medicinEnkeltOrdinationStrukturField;
            }
            set {
                if ((this.medicinEnkeltOrdinationStrukturField != null)) {
                    // List<T> compares by reference: adding through the getter raises nothing, and
                    // assigning a different list always raises a change.
                    if ((this.medicinEnkeltOrdinationStrukturField.Equals(value) != true)) {
                        this.medicinEnkeltOrdinationStrukturField = value;
                        this.OnPropertyChanged("MedicinEnkeltOrdinationStruktur");
                    }
                }
                else {
                    this.medicinEnkeltOrdinationStrukturField = value;
                    this.OnPropertyChanged("MedicinEnkeltOrdinationStruktur");
                }
            }
        }
    }
    
    /// <summary>
    /// Container for MedicinOrdinationStrukturType entries under its own contract name in the same
    /// namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="MedicinOrdinationSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class MedicinOrdinationSamlingType : PRINOMEXEntityBase<MedicinOrdinationSamlingType> {
        
        private System.Collections.Generic.List<MedicinOrdinationStrukturType> medicinOrdinationStrukturField;
        
        /// <summary>
        /// Starts with an empty list, so an instance built in code never has a null
        /// MedicinOrdinationStruktur until a caller assigns one.
        /// </summary>
        public MedicinOrdinationSamlingType() {
            this.medicinOrdinationStrukturField = new System.Collections.Generic.List<MedicinOrdinationStrukturType>();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MedicinOrdinationStrukturType> MedicinOrdinationStruktur {
            get {
                return this.medicinOrdinationStrukturField;
            }
            set {
                if ((this.medicinOrdinationStrukturField != null)) {
                    // Assigning the same list instance raises nothing, and any other instance
                    // raises a change regardless of contents.
                    if ((this.medicinOrdinationStrukturField.Equals(value) != true)) {
                        this.medicinOrdinationStrukturField = value;
                        this.OnPropertyChanged("MedicinOrdinationStruktur");
                    }
                }
                else {
                    this.medicinOrdinationStrukturField = value;
                    this.OnPropertyChanged("MedicinOrdinationStruktur");
                }
            }
        }
    }
}
