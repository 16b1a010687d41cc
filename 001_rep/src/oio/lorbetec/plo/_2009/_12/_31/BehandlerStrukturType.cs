namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="BehandlerStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class BehandlerStrukturType : PRINOMEXEntityBase<BehandlerStrukturType> {
        
        private string behandlerIdentifikatorField;
        
        private string yderIdentifikatorField;
        
        private PersonNameStructureType personNavnStrukturField;
        
        /// <summary>
        /// Defaults to DateTime.MinValue, which cannot be told apart from a real value;
        /// startDatoFieldSpecified records whether a date was given.
        /// </summary>
        private System.DateTime startDatoField;
        
        private bool startDatoFieldSpecified;
        
        private System.DateTime slutDatoField;
        
        private bool slutDatoFieldSpecified;
        
        private string behandlerInitialField;
        
        private string autorisationsIdentifikatorField;
        
        private string stillingsbetegnelseNavnField;

        public BehandlerStrukturType() {
            // Pre-creating the name object lets callers fill its members through
            // PersonNavnStruktur on a new instance without a null check. If null is assigned
            // later, the getter returns null.
            this.personNavnStrukturField = new PersonNameStructureType();
        }
        
        [DataMemberAttribute()]
        public string BehandlerIdentifikator {
            get {
                return this.behandlerIdentifikatorField;
            }
            set {
                // Assigning null over a non-null identifier notifies, because string Equals(null)
                // is false. Assigning null while the field is already null also notifies, through
                // the else branch.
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
        
        [DataMemberAttribute()]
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
        
        [DataMemberAttribute()]
        public PersonNameStructureType PersonNavnStruktur {
            get {
                return this.personNavnStrukturField;
            }
            set {
                if ((this.personNavnStrukturField != null)) {
                    // The outcome depends on how PersonNameStructureType defines Equals. Editing
                    // members of the current object never goes through this setter, so such edits
                    // notify nothing here.
                    if ((this.personNavnStrukturField.Equals(value) != true)) {
                        this.personNavnStrukturField = value;
                        this.OnPropertyChanged("PersonNavnStruktur");
                    }
                }
                else {
                    this.personNavnStrukturField = value;
                    this.OnPropertyChanged("PersonNavnStruktur");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime StartDato {
            get {
                return this.startDatoField;
            }
            set {
                // DateTime.Equals compares ticks only and ignores Kind, so replacing a Local value
                // with a Utc value that has the same ticks counts as no change and does not
                // notify.
                if ((this.startDatoField.Equals(value) != true)) {
                    this.startDatoField = value;
                    this.OnPropertyChanged("StartDato");
                }
            }
        }
        
        /// <summary>
        /// XmlSerializer uses the StartDatoSpecified naming convention. When it is false, StartDato
        /// is left out of the XML, and when reading it becomes true only if the element was
        /// present. XmlIgnore keeps the flag out of the XML, while DataMemberAttribute still
        /// includes it for DataContractSerializer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMemberAttribute()]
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
        
        /// <summary>
        /// Follows the same scheme as StartDato: SlutDatoSpecified must also be set to true, or
        /// XmlSerializer omits the end date even when this holds a real value.
        /// </summary>
        [DataMemberAttribute()]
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
        [DataMemberAttribute()]
        public bool SlutDatoSpecified {
            get {
                return this.slutDatoFieldSpecified;
            }
            set {
                // A flag that flips from false to true notifies under its own name, separately
                // from any notification for SlutDato itself.
                if ((this.slutDatoFieldSpecified.Equals(value) != true)) {
                    this.slutDatoFieldSpecified = value;
                    this.OnPropertyChanged("SlutDatoSpecified");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string BehandlerInitial {
            get {
                return this.behandlerInitialField;
            }
            set {
                if ((this.behandlerInitialField != null)) {
                    if ((this.behandlerInitialField.Equals(value) != true)) {
                        this.behandlerInitialField = value;
                        this.OnPropertyChanged("BehandlerInitial");
                    }
                }
                else {
                    this.behandlerInitialField = value;
                    this.OnPropertyChanged("BehandlerInitial");
                }
            }
        }

        [DataMemberAttribute()]
        public string AutorisationsIdentifikator {
            get {
                return this.autorisationsIdentifikatorField;
            }
            set {
                // No format or length check is made: any string, including an empty one, is stored
                // as given and notifies if it differs from the current value.
                if ((this.autorisationsIdentifikatorField != null)) {
                    if ((this.autorisationsIdentifikatorField.Equals(value) != true)) {
                        this.autorisationsIdentifikatorField = value;
                        this.OnPropertyChanged("AutorisationsIdentifikator");
                    }
                }
                else {
                    this.autorisationsIdentifikatorField = value;
                    this.OnPropertyChanged("AutorisationsIdentifikator");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string StillingsbetegnelseNavn {
            get {
                return this.stillingsbetegnelseNavnField;
            }
            set {
                // Comparison is ordinal, so a change in case or trailing spaces counts as a change
                // and notifies.
                if ((this.stillingsbetegnelseNavnField != null)) {
                    if ((this.stillingsbetegnelseNavnField.Equals(value) != true)) {
                        this.stillingsbetegnelseNavnField = value;
                        this.OnPropertyChanged("StillingsbetegnelseNavn");
                    }
                }
                else {
                    this.stillingsbetegnelseNavnField = value;
                    this.OnPropertyChanged("StillingsbetegnelseNavn");
                }
            }
        }
    }
}
