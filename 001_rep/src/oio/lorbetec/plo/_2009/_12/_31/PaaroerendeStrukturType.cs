/*
 * Defines PaaroerendeStrukturType, which holds a relation code with its Specified flag, a string
 * Item written under an element name chosen by ItemElementName, and a PersonNameStructureType
 * built in the constructor. Setters use the same store-and-notify rule as the other contract
 * classes.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using SentinelLib;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="PaaroerendeStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class PaaroerendeStrukturType : PRINOMEXEntityBase<PaaroerendeStrukturType> {
        
        private PaaroerendeRelationKodeType paaroerendeRelationKodeField;
        
        /// <summary>
        /// XmlSerializer writes PaaroerendeRelationKode only when this flag is true, and it sets
        /// the flag when reading the element. Setting the code leaves the flag untouched, so
        /// callers must set both.
        /// </summary>
        private bool paaroerendeRelationKodeFieldSpecified;
        
        private string itemField;
        
        private ItemChoiceType itemElementNameField;
        
        private PersonNameStructureType personNavnStrukturField;
        
        /// <summary>
        /// Pre-building the name object lets callers set PersonNavnStruktur.PersonGivenName without
        /// a null check.
        /// </summary>
        public PaaroerendeStrukturType() {
            this.personNavnStrukturField = new PersonNameStructureType();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PaaroerendeRelationKodeType PaaroerendeRelationKode {
            get {
                return this.paaroerendeRelationKodeField;
            }
            set {
                if ((this.paaroerendeRelationKodeField.Equals(value) != true)) {
                    this.paaroerendeRelationKodeField = value;
                    this.OnPropertyChanged("PaaroerendeRelationKode");
                }
            }
        }
        
        /// <summary>
        /// XmlIgnore hides the flag from XmlSerializer, but DataMember still carries it in data
        /// contracts.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PaaroerendeRelationKodeSpecified {
            get {
                return this.paaroerendeRelationKodeFieldSpecified;
            }
            set {
                if ((this.paaroerendeRelationKodeFieldSpecified.Equals(value) != true)) {
                    this.paaroerendeRelationKodeFieldSpecified = value;
                    this.OnPropertyChanged("PaaroerendeRelationKodeSpecified");
                }
            }
        }
        
        /// <summary>
        /// XmlSerializer reads ItemElementName to pick the element name for Item. Changing Item
        /// alone keeps the previous element name.
        /// </summary>
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Item {
            get {
                return this.itemField;
            }
            set {
                if ((this.itemField != null)) {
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ItemChoiceType ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                if ((this.itemElementNameField.Equals(value) != true)) {
                    this.itemElementNameField = value;
                    this.OnPropertyChanged("ItemElementName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PersonNameStructureType PersonNavnStruktur {
            get {
                return this.personNavnStrukturField;
            }
            set {
                if ((this.personNavnStrukturField != null)) {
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
    }
}
