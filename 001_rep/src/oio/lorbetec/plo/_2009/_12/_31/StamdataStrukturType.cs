namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    using System;
    
    
    [DataContractAttribute(Name="StamdataStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class StamdataStrukturType : PRINOMEXEntityBase<StamdataStrukturType> {
        
        /// <summary>
        /// Holds the text of a choice element; the element it is written under comes from
        /// itemElementNameField, so the two must be set together.
        /// </summary>
        private string itemField;
        
        /// <summary>
        /// Defaults to the enum's zero value until it is assigned, and that value decides the
        /// element name XmlSerializer uses for Item.
        /// </summary>
        private ItemChoiceType1 itemElementNameField;
        
        /// <summary>
        /// Has no Specified companion, so XmlSerializer always writes it, and a record whose date
        /// was never set carries DateTime.MinValue.
        /// </summary>
        private System.DateTime foedselsDatoField;
        
        private string nationalitetKodeField;
        
        private PersonKoenKodeType personKoenKodeField;
        
        private PersonNameStructureType personNavnStrukturField;
        
        private string personKaldeNavnField;
        
        /// <summary>
        /// Typed object, so it can hold an instance of any type; nothing here restricts what is
        /// stored.
        /// </summary>
        private object item1Field;
        
        private SecondaryPostalLabelType udenlandskAdresseStrukturField;
        
        private string regionsKodeField;
        
        private string kommuneKodeField;
        
        private string skoleKodeField;
        
        private string skoleKlasseField;
        
        private string stillingsbetegnelseNavnField;
        
        private string sygesikringsgruppeIdentifikatorField;
        
        private System.Collections.Generic.List<TelefonNummerStrukturType> telefonNummerStrukturField;
        
        private EmailAdresseStrukturType emailAdresseStrukturField;
        
        private string behandlerIdentifikatorField;
        
        /// <summary>
        /// False is both the default and a real answer, so only pensionistIndikatorFieldSpecified
        /// shows whether a value was supplied.
        /// </summary>
        private bool pensionistIndikatorField;
        
        private bool pensionistIndikatorFieldSpecified;
        
        private System.Collections.Generic.List<PaaroerendeStrukturType> paaroerendeStrukturField;
        
        private System.Collections.Generic.List<string> objectReferenceField;

        /// <summary>
        /// Six members are pre-created here. Values that are still empty objects or empty lists are
        /// serialized as such, rather than being absent like the null fields.
        /// </summary>
        public StamdataStrukturType() {
            this.objectReferenceField = new System.Collections.Generic.List<string>();
            this.paaroerendeStrukturField = new System.Collections.Generic.List<PaaroerendeStrukturType>();
            // The email structure starts as an empty object, so callers can fill its members
            // directly without creating it first.
            this.emailAdresseStrukturField = new EmailAdresseStrukturType();
            this.telefonNummerStrukturField = new System.Collections.Generic.List<TelefonNummerStrukturType>();
            this.udenlandskAdresseStrukturField = new SecondaryPostalLabelType();
            this.personNavnStrukturField = new PersonNameStructureType();
        }
        
        /// <summary>
        /// XmlChoiceIdentifier makes XmlSerializer take Item's element name from ItemElementName
        /// when writing, and set ItemElementName from the element it finds when reading.
        /// </summary>
        [DataMemberAttribute()]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {
            get {
                return this.itemField;
            }
            set {
                if ((this.itemField != null)) {
                    // Ordinal string comparison: assigning the same text again does not notify,
                    // but changing only its case does.
                    if ((this.itemField.Equals(value) != true)) {
                        this.itemField = value;
                        this.OnPropertyChanged("Item");
                    }
                }
                else {
                    this.itemField = value;
                    this.OnPropertyChanged("Item");
                }
            }
        }

        /// <summary>
        /// XmlIgnore keeps the selector out of the XML because it surfaces only as Item's element
        /// name; as a DataMember, DataContractSerializer still writes it as an ordinary member.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        public ItemChoiceType1 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                if ((this.itemElementNameField.Equals(value) != true)) {
                    this.itemElementNameField = value;
                    this.OnPropertyChanged("ItemElementName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime FoedselsDato {
            get {
                return this.foedselsDatoField;
            }
            set {
                // Only a change in ticks notifies; the same ticks with a different DateTimeKind
                // count as equal.
                if ((this.foedselsDatoField.Equals(value) != true)) {
                    this.foedselsDatoField = value;
                    this.OnPropertyChanged("FoedselsDato");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string NationalitetKode {
            get {
                return this.nationalitetKodeField;
            }
            set {
                if ((this.nationalitetKodeField != null)) {
                    if ((this.nationalitetKodeField.Equals(value) != true)) {
                        this.nationalitetKodeField = value;
                        this.OnPropertyChanged("NationalitetKode");
                    }
                }
                else {
                    this.nationalitetKodeField = value;
                    this.OnPropertyChanged("NationalitetKode");
                }
            }
        }
        
        [DataMemberAttribute()]
        public PersonKoenKodeType PersonKoenKode {
            get {
                return this.personKoenKodeField;
            }
            set {
                // Compared with Equals alone; assigning the value already held does not notify.
                if ((this.personKoenKodeField.Equals(value) != true)) {
                    this.personKoenKodeField = value;
                    this.OnPropertyChanged("PersonKoenKode");
                }
            }
        }
        
        [DataMemberAttribute()]
        public PersonNameStructureType PersonNavnStruktur {
            get {
                return this.personNavnStrukturField;
            }
            set {
                if ((this.personNavnStrukturField != null)) {
                    // Depends on PersonNameStructureType's Equals. Changing members of the current
                    // object bypasses this setter and notifies nothing from here.
                    if ((this.personNavnStrukturField.Equals(value) != true)) {
                        this.personNavnStrukturField = value;
                        this.OnPropertyChanged("PersonNavnStruktur");
                    }
                }
                else {
                    this.personNavnStrukturField = value;
                    this.OnPropertyChanged("PersonNavnStruktur");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string PersonKaldeNavn {
            get {
                return this.personKaldeNavnField;
            }
            set {
                // Null is a valid stored value. Clearing a set name notifies because string
                // Equals(null) is false, and assigning null while it is already null also notifies
                // through the else branch.
                if ((this.personKaldeNavnField != null)) {
                    if ((this.personKaldeNavnField.Equals(value) != true)) {
                        this.personKaldeNavnField = value;
                        this.OnPropertyChanged("PersonKaldeNavn");
                    }
                }
                else {
                    this.personKaldeNavnField = value;
                    this.OnPropertyChanged("PersonKaldeNavn");
                }
            }
        }
        
        [DataMemberAttribute()]
        public object Item1 {
            get {
                return this.item1Field;
            }
            set {
                if ((this.item1Field != null)) {
                    // Uses the current object's own Equals override: if the field holds a boxed 5
                    // and another boxed 5 is assigned, they compare equal and nothing notifies,
                    // whereas a boxed 5L against 5 differ by type and do notify.
                    if ((this.item1Field.Equals(value) != true)) {
                        this.item1Field = value;
                        this.OnPropertyChanged("Item1");
                    }
                }
                else {
                    this.item1Field = value;
                    this.OnPropertyChanged("Item1");
                }
            }
        }
        
        [DataMemberAttribute()]
        public SecondaryPostalLabelType UdenlandskAdresseStruktur {
            get {
                return this.udenlandskAdresseStrukturField;
            }
            set {
                if ((this.udenlandskAdresseStrukturField != null)) {
                    // Replacing the pre-created empty address with another instance notifies
                    // unless that type's Equals treats the two as equal.
                    if ((this.udenlandskAdresseStrukturField.Equals(value) != true)) {
                        this.udenlandskAdresseStrukturField = value;
                        this.OnPropertyChanged("UdenlandskAdresseStruktur");
                    }
                }
                else {
                    this.udenlandskAdresseStrukturField = value;
                    this.OnPropertyChanged("UdenlandskAdresseStruktur");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string RegionsKode {
            get {
                return this.regionsKodeField;
            }
            set {
                if ((this.regionsKodeField != null)) {
                    // Codes are plain strings with no format check: any text, including an empty
                    // string, is stored as given.
                    if ((this.regionsKodeField.Equals(value) != true)) {
                        this.regionsKodeField = value;
                        this.OnPropertyChanged("RegionsKode");
                    }
                }
                else {
                    this.regionsKodeField = value;
                    this.OnPropertyChanged("RegionsKode");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string KommuneKode {
            get {
                return this.kommuneKodeField;
            }
            set {
                if ((this.kommuneKodeField != null)) {
                    if ((this.kommuneKodeField.Equals(value) != true)) {
                        this.kommuneKodeField = value;
                        this.OnPropertyChanged("KommuneKode");
                    }
                }
                else {
                    this.kommuneKodeField = value;
                    this.OnPropertyChanged("KommuneKode");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SkoleKode {
            get {
                return this.skoleKodeField;
            }
            set {
                if ((this.skoleKodeField != null)) {
                    // Same rule as the other codes: "7" and "07" are different strings, so
                    // switching between them notifies.
                    if ((this.skoleKodeField.Equals(value) != true)) {
                        this.skoleKodeField = value;
                        this.OnPropertyChanged("SkoleKode");
                    }
                }
                else {
                    this.skoleKodeField = value;
                    this.OnPropertyChanged("SkoleKode");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SkoleKlasse {
            get {
                return this.skoleKlasseField;
            }
            set {
                if ((this.skoleKlasseField != null)) {
                    if ((this.skoleKlasseField.Equals(value) != true)) {
                        this.skoleKlasseField = value;
                        this.OnPropertyChanged("SkoleKlasse");
                    }
                }
                else {
                    this.skoleKlasseField = value;
                    this.OnPropertyChanged("SkoleKlasse");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string StillingsbetegnelseNavn {
            get {
                return this.stillingsbetegnelseNavnField;
            }
            set {
                if ((this.stillingsbetegnelseNavnField != null)) {
                    // Stored verbatim; the comparison is case-sensitive.
                    if ((this.stillingsbetegnelseNavnField.Equals(value) != true)) {
                        this.stillingsbetegnelseNavnField = value;
                        this.OnPropertyChanged("StillingsbetegnelseNavn");
                    }
                }
                else {
                    this.stillingsbetegnelseNavnField = value;
                    this.OnPropertyChanged("StillingsbetegnelseNavn");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string SygesikringsgruppeIdentifikator {
            get {
                return this.sygesikringsgruppeIdentifikatorField;
            }
            set {
                if ((this.sygesikringsgruppeIdentifikatorField != null)) {
                    // An empty string and null are different values, so switching between them
                    // notifies in either direction.
                    if ((this.sygesikringsgruppeIdentifikatorField.Equals(value) != true)) {
                        this.sygesikringsgruppeIdentifikatorField = value;
                        this.OnPropertyChanged("SygesikringsgruppeIdentifikator");
                    }
                }
                else {
                    this.sygesikringsgruppeIdentifikatorField = value;
                    this.OnPropertyChanged("SygesikringsgruppeIdentifikator");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<TelefonNummerStrukturType> TelefonNummerStruktur {
            get {
                return this.telefonNummerStrukturField;
            }
            set {
                if ((this.telefonNummerStrukturField != null)) {
                    // List<T> uses reference equality, so a fresh list with the same numbers still
                    // notifies, while Add on the current list never does.
                    if ((this.telefonNummerStrukturField.Equals(value) != true)) {
                        this.telefonNummerStrukturField = value;
                        this.OnPropertyChanged("TelefonNummerStruktur");
                    }
                }
                else {
                    this.telefonNummerStrukturField = value;
                    this.OnPropertyChanged("TelefonNummerStruktur");
                }
            }
        }
        
        [DataMemberAttribute()]
        public EmailAdresseStrukturType EmailAdresseStruktur {
            get {
                return this.emailAdresseStrukturField;
            }
            set {
                if ((this.emailAdresseStrukturField != null)) {
                    // Assigning null here notifies, and afterwards the getter returns null instead
                    // of the pre-created object.
                    if ((this.emailAdresseStrukturField.Equals(value) != true)) {
                        this.emailAdresseStrukturField = value;
                        this.OnPropertyChanged("EmailAdresseStruktur");
                    }
                }
                else {
                    this.emailAdresseStrukturField = value;
                    this.OnPropertyChanged("EmailAdresseStruktur");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string BehandlerIdentifikator {
            get {
                return this.behandlerIdentifikatorField;
            }
            set {
                // Stored as a plain string; no lookup or format check is made against any other
                // record.
                if ((this.behandlerIdentifikatorField != null)) {
                    if ((this.behandlerIdentifikatorField.Equals(value) != true)) {
                        this.behandlerIdentifikatorField = value;
                        this.OnPropertyChanged("BehandlerIdentifikator");
                    }
                }
                else {
                    this.behandlerIdentifikatorField = value;
                    this.OnPropertyChanged("BehandlerIdentifikator");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool PensionistIndikator {
            get {
                return this.pensionistIndikatorField;
            }
            set {
                // Setting this alone does not make it appear in XmlSerializer output;
                // PensionistIndikatorSpecified must be true as well.
                if ((this.pensionistIndikatorField.Equals(value) != true)) {
                    this.pensionistIndikatorField = value;
                    this.OnPropertyChanged("PensionistIndikator");
                }
            }
        }
        
        /// <summary>
        /// XmlSerializer writes PensionistIndikator only while this is true, and sets it to true
        /// when it reads the element. XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        public bool PensionistIndikatorSpecified {
            get {
                return this.pensionistIndikatorFieldSpecified;
            }
            set {
                if ((this.pensionistIndikatorFieldSpecified.Equals(value) != true)) {
                    this.pensionistIndikatorFieldSpecified = value;
                    this.OnPropertyChanged("PensionistIndikatorSpecified");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<PaaroerendeStrukturType> PaaroerendeStruktur {
            get {
                return this.paaroerendeStrukturField;
            }
            set {
                if ((this.paaroerendeStrukturField != null)) {
                    // Reference check: editing entries inside the current list does not notify
                    // from this setter.
                    if ((this.paaroerendeStrukturField.Equals(value) != true)) {
                        this.paaroerendeStrukturField = value;
                        this.OnPropertyChanged("PaaroerendeStruktur");
                    }
                }
                else {
                    this.paaroerendeStrukturField = value;
                    this.OnPropertyChanged("PaaroerendeStruktur");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<string> ObjectReference {
            get {
                return this.objectReferenceField;
            }
            set {
                if ((this.objectReferenceField != null)) {
                    // The list accepts duplicates and nulls; each entry is kept as given and in
                    // order.
                    if ((this.objectReferenceField.Equals(value) != true)) {
                        this.objectReferenceField = value;
                        this.OnPropertyChanged("ObjectReference");
                    }
                }
                else {
                    this.objectReferenceField = value;
                    this.OnPropertyChanged("ObjectReference");
                }
            }
        }
    }
}
