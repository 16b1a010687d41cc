/*
 * Holds an ordered list of content items of any type, started empty by the constructor. Replacing
 * the list calls OnPropertyChanged only when a different instance is assigned or while the field
 * is null.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="simpleFieldType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class simpleFieldType : PRINOMEXEntityBase<simpleFieldType> {
        
        private System.Collections.Generic.List<object> itemsField;

        public simpleFieldType() {
            this.itemsField = new System.Collections.Generic.List<object>();
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<object> Items {
            get {
                return this.itemsField;
            }
            set {
                if ((this.itemsField != null)) {
                    // Reference check: assigning new List<object>() over an empty list still
                    // notifies because the instances differ.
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
