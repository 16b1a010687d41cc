/*
 * Holds an optional underlineValues setting, with val carrying the value and valSpecified saying
 * whether it is present. The empty constructor leaves val at the enum's zero value and
 * valSpecified false.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="underlineProperty", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class underlineProperty : PRINOMEXEntityBase<underlineProperty> {
        
        private underlineValues valField;
        
        private bool valFieldSpecified;

        public underlineProperty() {
        }
        
        [DataMemberAttribute()]
        public underlineValues val {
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
        
        /// <summary>
        /// With XmlSerializer, val is written only while valSpecified is true. Setting val alone
        /// does not set the flag, so callers must set both.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        public bool valSpecified {
            get {
                return this.valFieldSpecified;
            }
            set {
                if ((this.valFieldSpecified.Equals(value) != true)) {
                    this.valFieldSpecified = value;
                    this.OnPropertyChanged("valSpecified");
                }
            }
        }
    }
}
