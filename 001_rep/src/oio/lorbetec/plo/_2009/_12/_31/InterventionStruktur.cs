/*
 * Models a tree of InterventionStrukturType nodes, each with string members, StartDatoTid and
 * SlutDatoTid with their Specified flags, an InterventionsKodeStruktur, an AnatomiKodeStruktur
 * list and a list of child InterventionStrukturType nodes; InterventionSamlingType holds the
 * top-level list. Every setter stores the value and passes its property name to the base class's
 * OnPropertyChanged only when the value differs from the stored one, or when the stored one is
 * null. The two times must have their Specified flags set alongside them before XmlSerializer
 * writes them. Constructors pre-create lists and the code structure so a new node can be filled
 * straight away.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Xml.Serialization;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="InterventionStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class InterventionStrukturType : PRINOMEXEntityBase<InterventionStrukturType> {
        
        private string uUIDField;
        
        /// <summary>
        /// Holds DateTime.MinValue until assigned; whether XmlSerializer writes it depends on
        /// startDatoTidFieldSpecified, not on this value.
        /// </summary>
        private System.DateTime startDatoTidField;
        
        /// <summary>
        /// False by default, so a start time that was assigned without also setting
        /// StartDatoTidSpecified is left out of XmlSerializer output.
        /// </summary>
        private bool startDatoTidFieldSpecified;
        
        private System.DateTime slutDatoTidField;
        
        private bool slutDatoTidFieldSpecified;
        
        private string behandlerIdentifikatorField;
        
        /// <summary>
        /// Created by the constructor, so InterventionsKodeStruktur is non-null on a new node until
        /// a caller assigns null.
        /// </summary>
        private KodeStrukturType interventionsKodeStrukturField;
        
        private System.Collections.Generic.List<AnatomiKodeStrukturType> anatomiKodeStrukturField;
        
        private string batchIdentifikatorField;
        
        /// <summary>
        /// Children of the same type, which makes every instance a node in a tree of any depth.
        /// </summary>
        private System.Collections.Generic.List<InterventionStrukturType> interventionStrukturField;
        
        private string noteTekstField;
        
        /// <summary>
        /// Each node gets its own empty child and AnatomiKodeStruktur lists and its own
        /// KodeStrukturType; DataContractSerializer skips constructors, so nodes it creates can
        /// hold null here if the data omits these members.
        /// </summary>
        public InterventionStrukturType() {
            this.interventionStrukturField = new System.Collections.Generic.List<InterventionStrukturType>();
            this.anatomiKodeStrukturField = new System.Collections.Generic.List<AnatomiKodeStrukturType>();
            this.interventionsKodeStrukturField = new KodeStrukturType();
        }
        
        /// <summary>
        /// No Order values appear in this class, so DataContractSerializer writes its members
        /// alphabetically by name rather than in declaration order.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UUID {
            get {
                return this.uUIDField;
            }
            set {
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
        public System.DateTime StartDatoTid {
            get {
                return this.startDatoTidField;
            }
            set {
                // DateTime.Equals compares ticks only, so a value equal in ticks but different in
                // Kind raises no notification and is not stored.
                if ((this.startDatoTidField.Equals(value) != true)) {
                    this.startDatoTidField = value;
                    this.OnPropertyChanged("StartDatoTid");
                }
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag out of XML itself; XmlSerializer reads a bool named after the
        /// member plus "Specified" to decide whether to write StartDatoTid, while DataMember still
        /// serializes the flag as an ordinary contract member.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartDatoTidSpecified {
            get {
                return this.startDatoTidFieldSpecified;
            }
            set {
                // Changing the flag raises its own notification, separate from the one for
                // StartDatoTid.
                if ((this.startDatoTidFieldSpecified.Equals(value) != true)) {
                    this.startDatoTidFieldSpecified = value;
                    this.OnPropertyChanged("StartDatoTidSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SlutDatoTid {
            get {
                return this.slutDatoTidField;
            }
            set {
                if ((this.slutDatoTidField.Equals(value) != true)) {
                    this.slutDatoTidField = value;
                    this.OnPropertyChanged("SlutDatoTid");
                }
            }
        }
        
        /// <summary>
        /// Setting SlutDatoTid does not change this flag; both must be set for an end time to
        /// appear in XmlSerializer output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SlutDatoTidSpecified {
            get {
                return this.slutDatoTidFieldSpecified;
            }
            set {
                if ((this.slutDatoTidFieldSpecified.Equals(value) != true)) {
                    this.slutDatoTidFieldSpecified = value;
                    this.OnPropertyChanged("SlutDatoTidSpecified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BehandlerIdentifikator {
            get {
                return this.behandlerIdentifikatorField;
            }
            set {
                // String.Equals is ordinal here, so identifiers differing only in letter case are
                // treated as different and raise a change.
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KodeStrukturType InterventionsKodeStruktur {
            get {
                return this.interventionsKodeStrukturField;
            }
            set {
                // The comparison uses whatever Equals KodeStrukturType provides; without an
                // override, any other instance counts as a change even if its codes match.
                if ((this.interventionsKodeStrukturField != null)) {
                    if ((this.interventionsKodeStrukturField.Equals(value) != true)) {
                        this.interventionsKodeStrukturField = value;
                        this.OnPropertyChanged("InterventionsKodeStruktur");
                    }
                }
                else {
                    this.interventionsKodeStrukturField = value;
                    this.OnPropertyChanged("InterventionsKodeStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AnatomiKodeStrukturType> AnatomiKodeStruktur {
            get {
                return this.anatomiKodeStrukturField;
            }
            set {
                if ((this.anatomiKodeStrukturField != null)) {
                    // Reference comparison on List<T>: adding to the current list through the
                    // getter raises no notification on this node.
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
        public System.Collections.Generic.List<InterventionStrukturType> InterventionStruktur {
            get {
                return this.interventionStrukturField;
            }
            set {
                if ((this.interventionStrukturField != null)) {
                    // Replacing the child list notifies only this node; changes inside child nodes
                    // notify on those nodes, not on their parent.
                    if ((this.interventionStrukturField.Equals(value) != true)) {
                        this.interventionStrukturField = value;
                        this.OnPropertyChanged("InterventionStruktur");
                    }
                }
                else {
                    this.interventionStrukturField = value;
                    this.OnPropertyChanged("InterventionStruktur");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NoteTekst {
            get {
                return this.noteTekstField;
            }
            set {
                if ((this.noteTekstField != null)) {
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
    }

    /// <summary>
    /// Container for the top-level nodes; each entry can carry its own nested InterventionStruktur
    /// list.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="InterventionSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class InterventionSamlingType : PRINOMEXEntityBase<InterventionSamlingType> {
        
        private System.Collections.Generic.List<InterventionStrukturType> interventionStrukturField;
        
        /// <summary>
        /// Starts with an empty list, so callers can Add top-level nodes without creating the list
        /// first.
        /// </summary>
        public InterventionSamlingType() {
            this.interventionStrukturField = new System.Collections.Generic.List<InterventionStrukturType>();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<InterventionStrukturType> InterventionStruktur {
            get {
                return this.interventionStrukturField;
            }
            set {
                if ((this.interventionStrukturField != null)) {
                    // Any other list instance counts as a change, because List<T> equality is by
                    // reference.
                    if ((this.interventionStrukturField.Equals(value) != true)) {
                        this.interventionStrukturField = value;
                        this.OnPropertyChanged("InterventionStruktur");
                    }
                }
                else {
                    this.interventionStrukturField = value;
                    this.OnPropertyChanged("InterventionStruktur");
                }
            }
        }
    }
}
