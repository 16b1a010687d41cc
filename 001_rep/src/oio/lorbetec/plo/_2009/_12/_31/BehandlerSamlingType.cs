namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="BehandlerSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class BehandlerSamlingType : PRINOMEXEntityBase<BehandlerSamlingType> {
        
        private System.Collections.Generic.List<BehandlerStrukturType> behandlerStrukturField;

        public BehandlerSamlingType() {
            this.behandlerStrukturField = new System.Collections.Generic.List<BehandlerStrukturType>();
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<BehandlerStrukturType> BehandlerStruktur {
            get {
                return this.behandlerStrukturField;
            }
            set {
                if ((this.behandlerStrukturField != null)) {
                    // Reference comparison only: Add or Remove on the current list passes through
                    // no setter and raises no notification from here.
                    if ((this.behandlerStrukturField.Equals(value) != true)) {
                        this.behandlerStrukturField = value;
                        this.OnPropertyChanged("BehandlerStruktur");
                    }
                }
                else {
                    this.behandlerStrukturField = value;
                    this.OnPropertyChanged("BehandlerStruktur");
                }
            }
        }
    }
}
