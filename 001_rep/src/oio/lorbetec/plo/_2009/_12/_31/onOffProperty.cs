/*
 * Wraps a single onOffType value that starts as on, through both the constructor and the
 * DefaultValue attribute.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System;
    
    
    [DataContractAttribute(Name="onOffProperty", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class onOffProperty : PRINOMEXEntityBase<onOffProperty> {
        
        private onOffType valField;

        public onOffProperty() {
            this.valField = onOffType.on;
        }
        
        [DataMemberAttribute()]
        [System.ComponentModel.DefaultValueAttribute(onOffType.on)]
        public onOffType val {
            get {
                return this.valField;
            }
            set {
                if ((this.valField.Equals(value) != true)) {
                    this.valField = value;
                    this.OnPropertyChanged("val");
                }
            }
        }
    }
}
