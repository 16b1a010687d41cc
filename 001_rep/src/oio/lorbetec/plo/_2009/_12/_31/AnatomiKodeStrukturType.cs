/*
 * Holds one coded entry that can contain further entries of the same type, so a set of entries
 * forms a tree through the AnatomiKodeStruktur list, serialized under the
 * urn:oio:lorbetec:plo:2009.12.31 contract. The constructor creates an empty child list, so a new
 * node is a leaf rather than a null reference. Every setter compares the incoming value with the
 * stored one and calls OnPropertyChanged with the property's name only when it differs, or when
 * the field was still null.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// The Name and Namespace fix the element name and XML namespace on the wire; changing either
    /// breaks exchange with any peer that uses this contract.
    /// </summary>
    [DataContractAttribute(Name="AnatomiKodeStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class AnatomiKodeStrukturType : PRINOMEXEntityBase<AnatomiKodeStrukturType> {
        
        private KlassifikationsIdentifikatorType klassifikationsIdentifikatorField;
        
        private string kodeField;
        
        private string kodeTekstField;
        
        /// <summary>
        /// Child nodes; each child carries its own list, so nothing in this class limits how deep
        /// the tree goes.
        /// </summary>
        private System.Collections.Generic.List<AnatomiKodeStrukturType> anatomiKodeStrukturField;

        public AnatomiKodeStrukturType() {
            this.anatomiKodeStrukturField = new System.Collections.Generic.List<AnatomiKodeStrukturType>();
        }
        
        [DataMemberAttribute()]
        public KlassifikationsIdentifikatorType KlassifikationsIdentifikator {
            get {
                return this.klassifikationsIdentifikatorField;
            }
            set {
                // Equals decides whether anything changed, and an equal value leaves both the
                // field and any listeners untouched.
                if ((this.klassifikationsIdentifikatorField.Equals(value) != true)) {
                    this.klassifikationsIdentifikatorField = value;
                    this.OnPropertyChanged("KlassifikationsIdentifikator");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Kode {
            get {
                return this.kodeField;
            }
            set {
                // While the field is null the else branch stores the value unconditionally, so the
                // first assignment always notifies, even if it assigns null. After that, string
                // Equals is ordinal and case-sensitive: changing "A01" to "a01" counts as a
                // change.
                if ((this.kodeField != null)) {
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
        
        [DataMemberAttribute()]
        public string KodeTekst {
            get {
                return this.kodeTekstField;
            }
            set {
                if ((this.kodeTekstField != null)) {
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
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<AnatomiKodeStrukturType> AnatomiKodeStruktur {
            get {
                return this.anatomiKodeStrukturField;
            }
            set {
                if ((this.anatomiKodeStrukturField != null)) {
                    // List<T> does not override Equals, so this is a reference check: a different
                    // list with identical contents still notifies, while assigning the same
                    // instance again does not.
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
    }
}
