/*
 * Defines VaccinationStrukturType, with UUID, a DatoTid timestamp, a BoerneVaccinationIndikator
 * bool and its Specified flag, string members, a PraeparatStruktur and LinieTekst, and
 * VaccinationSamlingType, which holds a list of them. Each setter stores the value and passes its
 * member name to the base class's OnPropertyChanged only when the value differs from the stored
 * one or the stored one is null. The constructor pre-creates only PraeparatStruktur; the string
 * members start null and the timestamp at its default.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Xml.Serialization;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="VaccinationStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class VaccinationStrukturType : PRINOMEXEntityBase<VaccinationStrukturType> {
        
        private string uUIDField;
        
        /// <summary>
        /// Defaults to DateTime.MinValue; with no Specified flag XmlSerializer writes it whether or
        /// not it was set.
        /// </summary>
        private System.DateTime datoTidField;
        
        /// <summary>
        /// Defaults to false, which is also a real answer, so
        /// boerneVaccinationIndikatorFieldSpecified decides whether XmlSerializer writes the value
        /// at all.
        /// </summary>
        private bool boerneVaccinationIndikatorField;
        
        private bool boerneVaccinationIndikatorFieldSpecified;
        
        private string vaccinationNavnField;
        
        /// <summary>
        /// Created by the constructor, so PraeparatStruktur is non-null on a new instance until a
        /// caller assigns null.
        /// </summary>
        private PraeparatStrukturType praeparatStrukturField;
        
        private string batchIdentifikatorField;
        
        /// <summary>
        /// A single string, unlike the KommentarLinieSamling lists in the binary and reference
        /// structures.
        /// </summary>
        private string linieTekstField;
        
        private string behandlerIdentifikatorField;
        
        /// <summary>
        /// DataContractSerializer bypasses constructors, so an instance it creates can have a null
        /// PraeparatStruktur if the data omits it.
        /// </summary>
        public VaccinationStrukturType() {
            this.praeparatStrukturField = new PraeparatStrukturType();
        }
        
        /// <summary>
        /// No Order values are given, so DataContractSerializer writes these members alphabetically
        /// rather than in declaration order.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UUID {
            get {
                return this.uUIDField;
            }
            set {
                // Ordinal string comparison: re-assigning an equal identifier raises nothing,
                // while a case change raises a change.
                if ((this.uUIDField != null)) {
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
        public System.DateTime DatoTid {
            get {
                return this.datoTidField;
            }
            set {
                if ((this.datoTidField.Equals(value) != true)) {
                    this.datoTidField = value;
                    this.OnPropertyChanged("DatoTid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BoerneVaccinationIndikator {
            get {
                return this.boerneVaccinationIndikatorField;
            }
            set {
                // bool.Equals compares values, so setting false on a new instance raises no
                // notification because false is already stored.
                if ((this.boerneVaccinationIndikatorField.Equals(value) != true)) {
                    this.boerneVaccinationIndikatorField = value;
                    this.OnPropertyChanged("BoerneVaccinationIndikator");
                }
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of XML; XmlSerializer uses it by the
        /// name-plus-Specified pattern to decide whether to write BoerneVaccinationIndikator, while
        /// DataMember still serializes the flag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BoerneVaccinationIndikatorSpecified {
            get {
                return this.boerneVaccinationIndikatorFieldSpecified;
            }
            set {
                // Setting BoerneVaccinationIndikator does not change this flag; both must be set
                // for the indicator to appear in XmlSerializer output.
                if ((this.boerneVaccinationIndikatorFieldSpecified.Equals(value) != true)) {
                    this.boerneVaccinationIndikatorFieldSpecified = value;
                    this.OnPropertyChanged("BoerneVaccinationIndikatorSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VaccinationNavn {
            get {
                return this.vaccinationNavnField;
            }
            set {
                if ((this.vaccinationNavnField != null)) {
                    if ((this.vaccinationNavnField.Equals(value) != true)) {
                        this.vaccinationNavnField = value;
                        this.OnPropertyChanged("VaccinationNavn");
                    }
                }
                else {
                    this.vaccinationNavnField = value;
                    this.OnPropertyChanged("VaccinationNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PraeparatStrukturType PraeparatStruktur {
            get {
                return this.praeparatStrukturField;
            }
            set {
                if ((this.praeparatStrukturField != null)) {
                    // Equality here is whatever PraeparatStrukturType.Equals defines; without an
                    // override, any other instance counts as a change.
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
        public string BatchIdentifikator {
            get {
                return this.batchIdentifikatorField;
            }
            set {
                if ((this.batchIdentifikatorField != null)) {
                    if ((this.batchIdentifikatorField.Equals(value) != true)) {
                        this.batchIdentifikatorField = value;
                        this.OnPropertyChanged("BatchIdentifikator");
                    }
                }
                else {
                    this.batchIdentifikatorField = value;
                    this.OnPropertyChanged("BatchIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LinieTekst {
            get {
                return this.linieTekstField;
            }
            set {
                // When a line is already stored, an equal string is neither stored nor reported.
                if ((this.linieTekstField != null)) {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BehandlerIdentifikator {
            get {
                return this.behandlerIdentifikatorField;
            }
            set {
                if ((this.behandlerIdentifikatorField != null)) {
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
    /// Container for VaccinationStrukturType entries under its own contract name in the same
    /// namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="VaccinationSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class VaccinationSamlingType : PRINOMEXEntityBase<VaccinationSamlingType> {
        
        private System.Collections.Generic.List<VaccinationStrukturType> vaccinationStrukturField;
        
        /// <summary>
        /// Starts with an empty list, so entries can be added without creating the list first.
        /// </summary>
        public VaccinationSamlingType() {
            this.vaccinationStrukturField = new System.Collections.Generic.List<VaccinationStrukturType>();
        }
        
        /// <summary>
        /// Carries no XmlSerializer attributes, so XML naming and order for this list follow the
        /// serializer's defaults.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<VaccinationStrukturType> VaccinationStruktur {
            get {
                return this.vaccinationStrukturField;
            }
            set {
                if ((this.vaccinationStrukturField != null)) {
                    // List<T> compares by reference, so any other list instance raises a change,
                    // while adding through the getter raises nothing.
                    if ((this.vaccinationStrukturField.Equals(value) != true)) {
                        this.vaccinationStrukturField = value;
                        this.OnPropertyChanged("VaccinationStruktur");
                    }
                }
                else {
                    this.vaccinationStrukturField = value;
                    this.OnPropertyChanged("VaccinationStruktur");
                }
            }
        }
    }
}
