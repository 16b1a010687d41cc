namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="KompleksTekstType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class KompleksTekstType : PRINOMEXEntityBase<KompleksTekstType> {
        
        private System.Collections.Generic.List<pElt> pField;

        public KompleksTekstType() {
            this.pField = new System.Collections.Generic.List<pElt>();
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<pElt> p {
            get {
                return this.pField;
            }
            set {
                if ((this.pField != null)) {
                    // Adding paragraphs to the existing list raises no notification from here.
                    if ((this.pField.Equals(value) != true)) {
                        this.pField = value;
                        this.OnPropertyChanged("p");
                    }
                }
                else {
                    this.pField = value;
                    this.OnPropertyChanged("p");
                }
            }
        }
    }
}
