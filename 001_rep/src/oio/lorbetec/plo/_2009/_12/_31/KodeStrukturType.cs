namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="KodeStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class KodeStrukturType : PRINOMEXEntityBase<KodeStrukturType> {
        
        /// <summary>
        /// Has no initializer, so it holds the default of KlassifikationsIdentifikatorType until it
        /// is assigned.
        /// </summary>
        private KlassifikationsIdentifikatorType klassifikationsIdentifikatorField;
        
        private string kodeField;
        
        private string kodeTekstField;
        
        private string noteTekstField;
        
        [DataMemberAttribute()]
        public KlassifikationsIdentifikatorType KlassifikationsIdentifikator {
            get {
                return this.klassifikationsIdentifikatorField;
            }
            set {
                // Compared with Equals only; an equal value leaves both the field and any
                // notification untouched.
                if ((this.klassifikationsIdentifikatorField.Equals(value) != true)) {
                    this.klassifikationsIdentifikatorField = value;
                    this.OnPropertyChanged("KlassifikationsIdentifikator");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Kode {
            get {
                return this.kodeField;
            }
            set {
                // The first assignment goes through the else branch and notifies even when the
                // value is null. Later, assigning null over text notifies because string
                // Equals(null) is false.
                if ((this.kodeField != null)) {
                    if ((this.kodeField.Equals(value) != true)) {
                        this.kodeField = value;
                        this.OnPropertyChanged("Kode");
                    }
                }
                else {
                    this.kodeField = value;
                    this.OnPropertyChanged("Kode");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string KodeTekst {
            get {
                return this.kodeTekstField;
            }
            set {
                if ((this.kodeTekstField != null)) {
                    if ((this.kodeTekstField.Equals(value) != true)) {
                        this.kodeTekstField = value;
                        this.OnPropertyChanged("KodeTekst");
                    }
                }
                else {
                    this.kodeTekstField = value;
                    this.OnPropertyChanged("KodeTekst");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string NoteTekst {
            get {
                return this.noteTekstField;
            }
            set {
                // Ordinal comparison: "Note" and "note " differ, so either replacement notifies.
                if ((this.noteTekstField != null)) {
                    if ((this.noteTekstField.Equals(value) != true)) {
                        this.noteTekstField = value;
                        this.OnPropertyChanged("NoteTekst");
                    }
                }
                else {
                    this.noteTekstField = value;
                    this.OnPropertyChanged("NoteTekst");
                }
            }
        }
    }
}
