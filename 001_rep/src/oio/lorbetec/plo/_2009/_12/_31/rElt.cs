/*
 * Pairs a formatting object rPr with an ordered list of content items of any type. The constructor
 * pre-creates both, so a new instance has non-null values. Each setter swaps the whole reference
 * and notifies through OnPropertyChanged only when it changes or while the field is null.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="rElt", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class rElt : PRINOMEXEntityBase<rElt> {
        
        private rPrElt rPrField;
        
        private System.Collections.Generic.List<object> itemsField;

        public rElt() {
            this.itemsField = new System.Collections.Generic.List<object>();
            // rPr starts as an empty rPrElt, so callers can add formatting entries to it directly.
            this.rPrField = new rPrElt();
        }
        
        [DataMemberAttribute()]
        public rPrElt rPr {
            get {
                return this.rPrField;
            }
            set {
                if ((this.rPrField != null)) {
                    if ((this.rPrField.Equals(value) != true)) {
                        this.rPrField = value;
                        this.OnPropertyChanged("rPr");
                    }
                }
                else {
                    this.rPrField = value;
                    this.OnPropertyChanged("rPr");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<object> Items {
            get {
                return this.itemsField;
            }
            set {
                if ((this.itemsField != null)) {
                    // Reference check: Add or Remove on the current list passes through no setter
                    // and raises no notification.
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
