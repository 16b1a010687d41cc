/*
 * Holds formatting entries as two parallel lists: Items carries the values, and ItemsElementName
 * gives the element name each value is written under. The constructor starts both lists empty.
 * Index i of one list pairs with index i of the other, so every add to Items needs a matching add
 * to ItemsElementName at the same position.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="rPrElt", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class rPrElt : PRINOMEXEntityBase<rPrElt> {
        
        private System.Collections.Generic.List<object> itemsField;
        
        private System.Collections.Generic.List<ItemsChoiceType> itemsElementNameField;

        public rPrElt() {
            this.itemsElementNameField = new System.Collections.Generic.List<ItemsChoiceType>();
            this.itemsField = new System.Collections.Generic.List<object>();
        }
        
        /// <summary>
        /// XmlSerializer finds the element names through this attribute; when reading, it fills
        /// both lists in step, one entry per element found.
        /// </summary>
        [DataMemberAttribute()]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public System.Collections.Generic.List<object> Items {
            get {
                return this.itemsField;
            }
            set {
                if ((this.itemsField != null)) {
                    // Replacing Items alone while keeping the old ItemsElementName breaks the
                    // pairing by index, so the two are replaced together.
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        public System.Collections.Generic.List<ItemsChoiceType> ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                if ((this.itemsElementNameField != null)) {
                    // Notifies under its own name; a caller that swaps both lists receives two
                    // separate notifications.
                    if ((this.itemsElementNameField.Equals(value) != true)) {
                        this.itemsElementNameField = value;
                        this.OnPropertyChanged("ItemsElementName");
                    }
                }
                else {
                    this.itemsElementNameField = value;
                    this.OnPropertyChanged("ItemsElementName");
                }
            }
        }
    }
}
