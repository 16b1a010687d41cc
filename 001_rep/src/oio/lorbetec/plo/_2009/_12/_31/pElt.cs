/*
 * Represents one paragraph as an ordered list of content items of any type, stored as given. The
 * constructor starts the list empty, and the setter swaps the whole list, calling
 * OnPropertyChanged only for a different instance or while the field is null.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="pElt", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class pElt : PRINOMEXEntityBase<pElt> {
        
        private System.Collections.Generic.List<object> itemsField;

        public pElt() {
            this.itemsField = new System.Collections.Generic.List<object>();
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<object> Items {
            get {
                return this.itemsField;
            }
            set {
                if ((this.itemsField != null)) {
                    // Mutating the current list never notifies from here.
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
    }
}
