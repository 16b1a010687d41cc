/*
 * Holds a target string in dest and an ordered list of content items of any type. The constructor
 * starts the list empty while dest stays null. Both setters call OnPropertyChanged only when the
 * value really changes, or on any assignment while the field is null.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="hLinkType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class hLinkType : PRINOMEXEntityBase<hLinkType> {
        
        /// <summary>
        /// Typed object, so items of mixed types in any order are stored exactly as added.
        /// </summary>
        private System.Collections.Generic.List<object> itemsField;
        
        private string destField;

        public hLinkType() {
            this.itemsField = new System.Collections.Generic.List<object>();
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<object> Items {
            get {
                return this.itemsField;
            }
            set {
                if ((this.itemsField != null)) {
                    // Reference check: changing the contents of the current list never notifies
                    // from here.
                    if ((this.itemsField.Equals(value) != true)) {
                        this.itemsField = value;
                        this.OnPropertyChanged("Items");
                    }
                }
                else {
                    this.itemsField = value;
                    this.OnPropertyChanged("Items");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string dest {
            get {
                return this.destField;
            }
            set {
                // Compared ordinally; the first assignment notifies even when it is null, through
                // the else branch.
                if ((this.destField != null)) {
                    if ((this.destField.Equals(value) != true)) {
                        this.destField = value;
                        this.OnPropertyChanged("dest");
                    }
                }
                else {
                    this.destField = value;
                    this.OnPropertyChanged("dest");
                }
            }
        }
    }
}
