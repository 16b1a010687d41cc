/*
 * Holds data-contract classes for AddressPostalType, CountryIdentificationCodeType,
 * KlinikStrukturType, PLOHeaderStrukturType, PersonNameStructureType, SimpelAdresseStrukturType,
 * SecondaryPostalLabelType, TelefonNummerStrukturType and EmailAdresseStrukturType, all under one
 * contract namespace. Each class derives from PRINOMEXEntityBase with itself as the type argument.
 * Each keeps private backing fields and exposes them as DataMember properties whose setters store
 * a new value and call OnPropertyChanged with the property's name. Some classes nest others:
 * PLOHeaderStrukturType holds a KlinikStrukturType, which holds an AddressPostalType, which holds
 * a CountryIdentificationCodeType, and the constructors build that chain so a new header has no
 * null links. String and nested-object setters test for null first, while the other setters
 * compare directly with Equals.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using SentinelLib;
    
    /// <summary>
    /// Ten string parts plus a nested country code. Name and Namespace fix the contract name and
    /// XML namespace that DataContractSerializer writes, so renaming the C# class leaves the wire
    /// name alone, but editing these strings changes it for every peer.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AddressPostalType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class AddressPostalType : PRINOMEXEntityBase<AddressPostalType> {
        
        private string mailDeliverySublocationIdentifierField;
        
        private string streetNameField;
        
        private string streetNameForAddressingNameField;
        
        private string streetBuildingIdentifierField;
        
        private string floorIdentifierField;
        
        private string suiteIdentifierField;
        
        private string districtSubdivisionIdentifierField;
        
        private string postOfficeBoxIdentifierField;
        
        private string postCodeIdentifierField;
        
        private string districtNameField;
        
        /// <summary>
        /// This is the only non-string member. Because the constructor fills it, a fresh address
        /// returns a usable object here until a caller assigns null.
        /// </summary>
        private CountryIdentificationCodeType countryIdentificationCodeField;
        
        /// <summary>
        /// Building the country code up front lets callers write
        /// address.CountryIdentificationCode.Value = x with no null check. DataContractSerializer
        /// creates objects without running constructors, so an instance it deserializes has this
        /// field null unless the incoming data carries the member.
        /// </summary>
        public AddressPostalType() {
            this.countryIdentificationCodeField = new CountryIdentificationCodeType();
        }
        
        /// <summary>
        /// With no arguments, the member is written under the property's own name, is optional, and
        /// has no explicit Order. DataContractSerializer therefore places it by alphabetical order
        /// of member names.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MailDeliverySublocationIdentifier {
            get {
                return this.mailDeliverySublocationIdentifierField;
            }
            // This setter has two branches. When a value is already stored, string.Equals decides,
            // and it is ordinal and case-sensitive: "Vest" then "vest" counts as a change and
            // notifies, while "Vest" then "Vest" does nothing. When nothing is stored, the value
            // is taken and notification is sent unconditionally, so assigning null over null still
            // notifies.
            set {
                // The null test must come first, because calling Equals on a null field throws
                // NullReferenceException.
                if ((this.mailDeliverySublocationIdentifierField != null)) {
                    // A non-null string's Equals(null) returns false, so clearing a set value goes
                    // through this branch, stores null and notifies.
                    if ((this.mailDeliverySublocationIdentifierField.Equals(value) != true)) {
                        this.mailDeliverySublocationIdentifierField = value;
                        // Notification follows the assignment, so a handler that reads the
                        // property sees the new value. The literal must match the property name
                        // exactly.
                        this.OnPropertyChanged("MailDeliverySublocationIdentifier");
                    }
                }
                else {
                    // This branch is reached only when the stored value is null, and it skips the
                    // comparison entirely.
                    this.mailDeliverySublocationIdentifierField = value;
                    this.OnPropertyChanged("MailDeliverySublocationIdentifier");
                }
            }
        }
        
        /// <summary>
        /// This setter follows the same store-and-notify rule as MailDeliverySublocationIdentifier.
        /// The field and the literal passed to OnPropertyChanged are the only per-property parts,
        /// so a copied block needs both edited.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StreetName {
            get {
                return this.streetNameField;
            }
            set {
                if ((this.streetNameField != null)) {
                    if ((this.streetNameField.Equals(value) != true)) {
                        this.streetNameField = value;
                        this.OnPropertyChanged("StreetName");
                    }
                }
                else {
                    this.streetNameField = value;
                    this.OnPropertyChanged("StreetName");
                }
            }
        }
        
        /// <summary>
        /// This is a separate field from StreetName: setting one never touches or notifies for the
        /// other.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StreetNameForAddressingName {
            get {
                return this.streetNameForAddressingNameField;
            }
            set {
                if ((this.streetNameForAddressingNameField != null)) {
                    if ((this.streetNameForAddressingNameField.Equals(value) != true)) {
                        this.streetNameForAddressingNameField = value;
                        this.OnPropertyChanged("StreetNameForAddressingName");
                    }
                }
                else {
                    this.streetNameForAddressingNameField = value;
                    this.OnPropertyChanged("StreetNameForAddressingName");
                }
            }
        }
        
        /// <summary>
        /// Any string is accepted as it stands, with no trimming, format or length check.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StreetBuildingIdentifier {
            get {
                return this.streetBuildingIdentifierField;
            }
            set {
                if ((this.streetBuildingIdentifierField != null)) {
                    if ((this.streetBuildingIdentifierField.Equals(value) != true)) {
                        this.streetBuildingIdentifierField = value;
                        this.OnPropertyChanged("StreetBuildingIdentifier");
                    }
                }
                else {
                    this.streetBuildingIdentifierField = value;
                    this.OnPropertyChanged("StreetBuildingIdentifier");
                }
            }
        }
        
        /// <summary>
        /// FloorIdentifier and SuiteIdentifier are plain strings, so values such as "st" or "3" are
        /// stored exactly as given.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FloorIdentifier {
            get {
                return this.floorIdentifierField;
            }
            set {
                if ((this.floorIdentifierField != null)) {
                    if ((this.floorIdentifierField.Equals(value) != true)) {
                        this.floorIdentifierField = value;
                        this.OnPropertyChanged("FloorIdentifier");
                    }
                }
                else {
                    this.floorIdentifierField = value;
                    this.OnPropertyChanged("FloorIdentifier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SuiteIdentifier {
            get {
                return this.suiteIdentifierField;
            }
            set {
                if ((this.suiteIdentifierField != null)) {
                    if ((this.suiteIdentifierField.Equals(value) != true)) {
                        this.suiteIdentifierField = value;
                        this.OnPropertyChanged("SuiteIdentifier");
                    }
                }
                else {
                    this.suiteIdentifierField = value;
                    this.OnPropertyChanged("SuiteIdentifier");
                }
            }
        }
        
        /// <summary>
        /// This member is independent of DistrictName below, and each keeps its own value and
        /// notification.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DistrictSubdivisionIdentifier {
            get {
                return this.districtSubdivisionIdentifierField;
            }
            set {
                if ((this.districtSubdivisionIdentifierField != null)) {
                    if ((this.districtSubdivisionIdentifierField.Equals(value) != true)) {
                        this.districtSubdivisionIdentifierField = value;
                        this.OnPropertyChanged("DistrictSubdivisionIdentifier");
                    }
                }
                else {
                    this.districtSubdivisionIdentifierField = value;
                    this.OnPropertyChanged("DistrictSubdivisionIdentifier");
                }
            }
        }
        
        /// <summary>
        /// The setter does no validation, so it can hold a value at the same time as the
        /// street-based members.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostOfficeBoxIdentifier {
            get {
                return this.postOfficeBoxIdentifierField;
            }
            set {
                if ((this.postOfficeBoxIdentifierField != null)) {
                    if ((this.postOfficeBoxIdentifierField.Equals(value) != true)) {
                        this.postOfficeBoxIdentifierField = value;
                        this.OnPropertyChanged("PostOfficeBoxIdentifier");
                    }
                }
                else {
                    this.postOfficeBoxIdentifierField = value;
                    this.OnPropertyChanged("PostOfficeBoxIdentifier");
                }
            }
        }
        
        /// <summary>
        /// The post code is kept as a string, so leading zeros survive; "0800" and "800" compare
        /// unequal and switching between them notifies.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostCodeIdentifier {
            get {
                return this.postCodeIdentifierField;
            }
            set {
                if ((this.postCodeIdentifierField != null)) {
                    if ((this.postCodeIdentifierField.Equals(value) != true)) {
                        this.postCodeIdentifierField = value;
                        this.OnPropertyChanged("PostCodeIdentifier");
                    }
                }
                else {
                    this.postCodeIdentifierField = value;
                    this.OnPropertyChanged("PostCodeIdentifier");
                }
            }
        }
        
        /// <summary>
        /// This setter follows the same null-first rule as the other strings in this class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DistrictName {
            get {
                return this.districtNameField;
            }
            set {
                if ((this.districtNameField != null)) {
                    if ((this.districtNameField.Equals(value) != true)) {
                        this.districtNameField = value;
                        this.OnPropertyChanged("DistrictName");
                    }
                }
                else {
                    this.districtNameField = value;
                    this.OnPropertyChanged("DistrictName");
                }
            }
        }
        
        /// <summary>
        /// When an object is already stored, the replacement is compared through
        /// CountryIdentificationCodeType's Equals, which comes from that type or its base. Whether
        /// a distinct object with the same scheme and Value counts as a change therefore rests on
        /// that method. Edits made through the getter, such as
        /// address.CountryIdentificationCode.Value = x, notify on the nested object, not on this
        /// address.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CountryIdentificationCodeType CountryIdentificationCode {
            get {
                return this.countryIdentificationCodeField;
            }
            set {
                if ((this.countryIdentificationCodeField != null)) {
                    if ((this.countryIdentificationCodeField.Equals(value) != true)) {
                        this.countryIdentificationCodeField = value;
                        this.OnPropertyChanged("CountryIdentificationCode");
                    }
                }
                else {
                    this.countryIdentificationCodeField = value;
                    this.OnPropertyChanged("CountryIdentificationCode");
                }
            }
        }
    }
    
    /// <summary>
    /// This class pairs a country code string with a scheme member. It has no constructor, so
    /// scheme starts at its type's default and Value starts at null.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CountryIdentificationCodeType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class CountryIdentificationCodeType : PRINOMEXEntityBase<CountryIdentificationCodeType> {
        
        /// <summary>
        /// This field is compared in its setter with Equals directly, with no null branch.
        /// </summary>
        private _CountryIdentificationSchemeType schemeField;
        
        private string valueField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public _CountryIdentificationSchemeType scheme {
            get {
                return this.schemeField;
            }
            // Assigning the value already held does nothing, including on a new instance where
            // that value is the type's default. The notification literal is the lowercase
            // "scheme", matching the property name.
            set {
                if ((this.schemeField.Equals(value) != true)) {
                    this.schemeField = value;
                    this.OnPropertyChanged("scheme");
                }
            }
        }
        
        /// <summary>
        /// XmlTextAttribute makes XmlSerializer write Value as the element's text content instead
        /// of a child element. DataContractSerializer ignores it and writes Value as an ordinary
        /// member element.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            // The first assignment on a new instance always notifies, because the field starts at
            // null.
            set {
                if ((this.valueField != null)) {
                    if ((this.valueField.Equals(value) != true)) {
                        this.valueField = value;
                        this.OnPropertyChanged("Value");
                    }
                }
                else {
                    this.valueField = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }
    }
    
    /// <summary>
    /// This class holds four strings plus an AddressPostalType.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="KlinikStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class KlinikStrukturType : PRINOMEXEntityBase<KlinikStrukturType> {
        
        private string cVRnummerIdentifikatorField;
        
        private string klinikNavnField;
        
        /// <summary>
        /// The constructor fills this field. A setter call can later replace it or set it to null.
        /// </summary>
        private AddressPostalType danskAdresseStrukturField;
        
        private string yderIdentifikatorField;
        
        private string sORIdentifikatorField;
        
        /// <summary>
        /// This builds the address, and the address builds its own country code, so new
        /// KlinikStrukturType().DanskAdresseStruktur.CountryIdentificationCode is non-null.
        /// </summary>
        public KlinikStrukturType() {
            this.danskAdresseStrukturField = new AddressPostalType();
        }
        
        /// <summary>
        /// The value is stored as a string with no digit or length check. Leading zeros are kept as
        /// given.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CVRnummerIdentifikator {
            get {
                return this.cVRnummerIdentifikatorField;
            }
            set {
                if ((this.cVRnummerIdentifikatorField != null)) {
                    if ((this.cVRnummerIdentifikatorField.Equals(value) != true)) {
                        this.cVRnummerIdentifikatorField = value;
                        this.OnPropertyChanged("CVRnummerIdentifikator");
                    }
                }
                else {
                    this.cVRnummerIdentifikatorField = value;
                    this.OnPropertyChanged("CVRnummerIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KlinikNavn {
            get {
                return this.klinikNavnField;
            }
            set {
                if ((this.klinikNavnField != null)) {
                    if ((this.klinikNavnField.Equals(value) != true)) {
                        this.klinikNavnField = value;
                        this.OnPropertyChanged("KlinikNavn");
                    }
                }
                else {
                    this.klinikNavnField = value;
                    this.OnPropertyChanged("KlinikNavn");
                }
            }
        }
        
        /// <summary>
        /// The setter stores the reference passed in and does not copy it. A caller that keeps that
        /// object and later mutates it changes this record too, without a notification here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AddressPostalType DanskAdresseStruktur {
            get {
                return this.danskAdresseStrukturField;
            }
            // With the object.Equals reference comparison, reassigning the instance already held
            // does nothing. Assigning null over it replaces it and notifies, if Equals(null) is
            // false, and after that the getter returns null.
            set {
                if ((this.danskAdresseStrukturField != null)) {
                    if ((this.danskAdresseStrukturField.Equals(value) != true)) {
                        this.danskAdresseStrukturField = value;
                        this.OnPropertyChanged("DanskAdresseStruktur");
                    }
                }
                else {
                    this.danskAdresseStrukturField = value;
                    this.OnPropertyChanged("DanskAdresseStruktur");
                }
            }
        }
        
        /// <summary>
        /// This is a plain string member, independent of CVRnummerIdentifikator.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string YderIdentifikator {
            get {
                return this.yderIdentifikatorField;
            }
            set {
                if ((this.yderIdentifikatorField != null)) {
                    if ((this.yderIdentifikatorField.Equals(value) != true)) {
                        this.yderIdentifikatorField = value;
                        this.OnPropertyChanged("YderIdentifikator");
                    }
                }
                else {
                    this.yderIdentifikatorField = value;
                    this.OnPropertyChanged("YderIdentifikator");
                }
            }
        }
        
        /// <summary>
        /// This setter follows the same null-first store-and-notify rule as the other strings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SORIdentifikator {
            get {
                return this.sORIdentifikatorField;
            }
            set {
                if ((this.sORIdentifikatorField != null)) {
                    if ((this.sORIdentifikatorField.Equals(value) != true)) {
                        this.sORIdentifikatorField = value;
                        this.OnPropertyChanged("SORIdentifikator");
                    }
                }
                else {
                    this.sORIdentifikatorField = value;
                    this.OnPropertyChanged("SORIdentifikator");
                }
            }
        }
    }
    
    /// <summary>
    /// This class sits at the top of the nesting chain. It mixes value-typed members (a bool and a
    /// DateTime), which compare directly, with reference members that get a null test first.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="PLOHeaderStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class PLOHeaderStrukturType : PRINOMEXEntityBase<PLOHeaderStrukturType> {
        
        /// <summary>
        /// The field defaults to false. A new instance therefore ignores an assignment of false,
        /// and OnPropertyChanged is not called.
        /// </summary>
        private bool delvistUdtraekIndikatorField;
        
        private string systemIdentifikatorField;
        
        private string afsenderNavnField;
        
        private KlinikStrukturType klinikStrukturField;
        
        /// <summary>
        /// The field defaults to DateTime.MinValue until a caller sets it.
        /// </summary>
        private System.DateTime datoTidField;
        
        /// <summary>
        /// One construction yields four objects: this header, its KlinikStrukturType, that record's
        /// AddressPostalType, and the address's CountryIdentificationCodeType.
        /// </summary>
        public PLOHeaderStrukturType() {
            this.klinikStrukturField = new KlinikStrukturType();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DelvistUdtraekIndikator {
            get {
                return this.delvistUdtraekIndikatorField;
            }
            // The bool has no null state, so Equals alone decides. true then true does nothing,
            // and true then false stores the value and notifies.
            set {
                if ((this.delvistUdtraekIndikatorField.Equals(value) != true)) {
                    this.delvistUdtraekIndikatorField = value;
                    this.OnPropertyChanged("DelvistUdtraekIndikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemIdentifikator {
            get {
                return this.systemIdentifikatorField;
            }
            set {
                if ((this.systemIdentifikatorField != null)) {
                    if ((this.systemIdentifikatorField.Equals(value) != true)) {
                        this.systemIdentifikatorField = value;
                        this.OnPropertyChanged("SystemIdentifikator");
                    }
                }
                else {
                    this.systemIdentifikatorField = value;
                    this.OnPropertyChanged("SystemIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AfsenderNavn {
            get {
                return this.afsenderNavnField;
            }
            set {
                if ((this.afsenderNavnField != null)) {
                    if ((this.afsenderNavnField.Equals(value) != true)) {
                        this.afsenderNavnField = value;
                        this.OnPropertyChanged("AfsenderNavn");
                    }
                }
                else {
                    this.afsenderNavnField = value;
                    this.OnPropertyChanged("AfsenderNavn");
                }
            }
        }
        
        /// <summary>
        /// Replacing the nested record detaches the old one: later edits to the old instance no
        /// longer show through this header.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KlinikStrukturType KlinikStruktur {
            get {
                return this.klinikStrukturField;
            }
            set {
                if ((this.klinikStrukturField != null)) {
                    if ((this.klinikStrukturField.Equals(value) != true)) {
                        this.klinikStrukturField = value;
                        this.OnPropertyChanged("KlinikStruktur");
                    }
                }
                else {
                    this.klinikStrukturField = value;
                    this.OnPropertyChanged("KlinikStruktur");
                }
            }
        }
        
        /// <summary>
        /// The value is stored as given, with its Kind; the setter does no UTC or local conversion.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DatoTid {
            get {
                return this.datoTidField;
            }
            // DateTime.Equals compares only ticks and ignores Kind. If 12:00 Local is stored and
            // 12:00 Utc is assigned, the setter sees no change, keeps Kind as Local and does not
            // notify.
            set {
                if ((this.datoTidField.Equals(value) != true)) {
                    this.datoTidField = value;
                    this.OnPropertyChanged("DatoTid");
                }
            }
        }
    }
    
    /// <summary>
    /// This class has three strings and no constructor, so all three start null. The first
    /// assignment to each one, even of null, notifies.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="PersonNameStructureType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class PersonNameStructureType : PRINOMEXEntityBase<PersonNameStructureType> {
        
        private string personGivenNameField;
        
        private string personMiddleNameField;
        
        private string personSurnameNameField;
        
        /// <summary>
        /// The given, middle and surname parts are separate members. Nothing here joins them into
        /// one string or checks that any of them is filled.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PersonGivenName {
            get {
                return this.personGivenNameField;
            }
            set {
                if ((this.personGivenNameField != null)) {
                    if ((this.personGivenNameField.Equals(value) != true)) {
                        this.personGivenNameField = value;
                        this.OnPropertyChanged("PersonGivenName");
                    }
                }
                else {
                    this.personGivenNameField = value;
                    this.OnPropertyChanged("PersonGivenName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PersonMiddleName {
            get {
                return this.personMiddleNameField;
            }
            set {
                if ((this.personMiddleNameField != null)) {
                    if ((this.personMiddleNameField.Equals(value) != true)) {
                        this.personMiddleNameField = value;
                        this.OnPropertyChanged("PersonMiddleName");
                    }
                }
                else {
                    this.personMiddleNameField = value;
                    this.OnPropertyChanged("PersonMiddleName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PersonSurnameName {
            get {
                return this.personSurnameNameField;
            }
            set {
                if ((this.personSurnameNameField != null)) {
                    if ((this.personSurnameNameField.Equals(value) != true)) {
                        this.personSurnameNameField = value;
                        this.OnPropertyChanged("PersonSurnameName");
                    }
                }
                else {
                    this.personSurnameNameField = value;
                    this.OnPropertyChanged("PersonSurnameName");
                }
            }
        }
    }
    
    /// <summary>
    /// This class has two free-text lines in place of AddressPostalType's street, building, floor
    /// and suite parts. It shares the post office box, post code, district name and country code
    /// members by name only, so moving data between the two classes takes explicit copying.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SimpelAdresseStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class SimpelAdresseStrukturType : PRINOMEXEntityBase<SimpelAdresseStrukturType> {
        
        private string adresseLinie1TekstField;
        
        private string adresseLinie2TekstField;
        
        private string postOfficeBoxIdentifierField;
        
        private string postCodeIdentifierField;
        
        private string districtNameField;
        
        /// <summary>
        /// As in AddressPostalType, this field is filled by the constructor.
        /// </summary>
        private CountryIdentificationCodeType countryIdentificationCodeField;
        
        /// <summary>
        /// Each instance gets its own CountryIdentificationCodeType, so two new addresses never
        /// share one.
        /// </summary>
        public SimpelAdresseStrukturType() {
            this.countryIdentificationCodeField = new CountryIdentificationCodeType();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AdresseLinie1Tekst {
            get {
                return this.adresseLinie1TekstField;
            }
            set {
                if ((this.adresseLinie1TekstField != null)) {
                    if ((this.adresseLinie1TekstField.Equals(value) != true)) {
                        this.adresseLinie1TekstField = value;
                        this.OnPropertyChanged("AdresseLinie1Tekst");
                    }
                }
                else {
                    this.adresseLinie1TekstField = value;
                    this.OnPropertyChanged("AdresseLinie1Tekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AdresseLinie2Tekst {
            get {
                return this.adresseLinie2TekstField;
            }
            set {
                if ((this.adresseLinie2TekstField != null)) {
                    if ((this.adresseLinie2TekstField.Equals(value) != true)) {
                        this.adresseLinie2TekstField = value;
                        this.OnPropertyChanged("AdresseLinie2Tekst");
                    }
                }
                else {
                    this.adresseLinie2TekstField = value;
                    this.OnPropertyChanged("AdresseLinie2Tekst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostOfficeBoxIdentifier {
            get {
                return this.postOfficeBoxIdentifierField;
            }
            set {
                if ((this.postOfficeBoxIdentifierField != null)) {
                    if ((this.postOfficeBoxIdentifierField.Equals(value) != true)) {
                        this.postOfficeBoxIdentifierField = value;
                        this.OnPropertyChanged("PostOfficeBoxIdentifier");
                    }
                }
                else {
                    this.postOfficeBoxIdentifierField = value;
                    this.OnPropertyChanged("PostOfficeBoxIdentifier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostCodeIdentifier {
            get {
                return this.postCodeIdentifierField;
            }
            set {
                if ((this.postCodeIdentifierField != null)) {
                    if ((this.postCodeIdentifierField.Equals(value) != true)) {
                        this.postCodeIdentifierField = value;
                        this.OnPropertyChanged("PostCodeIdentifier");
                    }
                }
                else {
                    this.postCodeIdentifierField = value;
                    this.OnPropertyChanged("PostCodeIdentifier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DistrictName {
            get {
                return this.districtNameField;
            }
            set {
                if ((this.districtNameField != null)) {
                    if ((this.districtNameField.Equals(value) != true)) {
                        this.districtNameField = value;
                        this.OnPropertyChanged("DistrictName");
                    }
                }
                else {
                    this.districtNameField = value;
                    this.OnPropertyChanged("DistrictName");
                }
            }
        }
        
        /// <summary>
        /// The setter stores the reference as given. Assigning one CountryIdentificationCodeType
        /// instance to two addresses makes them share it, and a Value edit through one shows in the
        /// other.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CountryIdentificationCodeType CountryIdentificationCode {
            get {
                return this.countryIdentificationCodeField;
            }
            set {
                if ((this.countryIdentificationCodeField != null)) {
                    if ((this.countryIdentificationCodeField.Equals(value) != true)) {
                        this.countryIdentificationCodeField = value;
                        this.OnPropertyChanged("CountryIdentificationCode");
                    }
                }
                else {
                    this.countryIdentificationCodeField = value;
                    this.OnPropertyChanged("CountryIdentificationCode");
                }
            }
        }
    }
    
    /// <summary>
    /// This class holds six independent line strings and has no constructor. Nothing enforces
    /// filling the lines in order, so the fourth can be set while the first three are null.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SecondaryPostalLabelType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class SecondaryPostalLabelType : PRINOMEXEntityBase<SecondaryPostalLabelType> {
        
        private string postalAddressFirstLineTextField;
        
        private string postalAddressSecondLineTextField;
        
        private string postalAddressThirdLineTextField;
        
        private string postalAddressFourthLineTextField;
        
        private string postalAddressFifthLineTextField;
        
        private string postalAddressSixthLineTextField;
        
        /// <summary>
        /// The first assignment notifies even when it is null, because the field starts at null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalAddressFirstLineText {
            get {
                return this.postalAddressFirstLineTextField;
            }
            set {
                if ((this.postalAddressFirstLineTextField != null)) {
                    if ((this.postalAddressFirstLineTextField.Equals(value) != true)) {
                        this.postalAddressFirstLineTextField = value;
                        this.OnPropertyChanged("PostalAddressFirstLineText");
                    }
                }
                else {
                    this.postalAddressFirstLineTextField = value;
                    this.OnPropertyChanged("PostalAddressFirstLineText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalAddressSecondLineText {
            get {
                return this.postalAddressSecondLineTextField;
            }
            set {
                if ((this.postalAddressSecondLineTextField != null)) {
                    if ((this.postalAddressSecondLineTextField.Equals(value) != true)) {
                        this.postalAddressSecondLineTextField = value;
                        this.OnPropertyChanged("PostalAddressSecondLineText");
                    }
                }
                else {
                    this.postalAddressSecondLineTextField = value;
                    this.OnPropertyChanged("PostalAddressSecondLineText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalAddressThirdLineText {
            get {
                return this.postalAddressThirdLineTextField;
            }
            set {
                if ((this.postalAddressThirdLineTextField != null)) {
                    if ((this.postalAddressThirdLineTextField.Equals(value) != true)) {
                        this.postalAddressThirdLineTextField = value;
                        this.OnPropertyChanged("PostalAddressThirdLineText");
                    }
                }
                else {
                    this.postalAddressThirdLineTextField = value;
                    this.OnPropertyChanged("PostalAddressThirdLineText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalAddressFourthLineText {
            get {
                return this.postalAddressFourthLineTextField;
            }
            set {
                if ((this.postalAddressFourthLineTextField != null)) {
                    if ((this.postalAddressFourthLineTextField.Equals(value) != true)) {
                        this.postalAddressFourthLineTextField = value;
                        this.OnPropertyChanged("PostalAddressFourthLineText");
                    }
                }
                else {
                    this.postalAddressFourthLineTextField = value;
                    this.OnPropertyChanged("PostalAddressFourthLineText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalAddressFifthLineText {
            get {
                return this.postalAddressFifthLineTextField;
            }
            set {
                if ((this.postalAddressFifthLineTextField != null)) {
                    if ((this.postalAddressFifthLineTextField.Equals(value) != true)) {
                        this.postalAddressFifthLineTextField = value;
                        this.OnPropertyChanged("PostalAddressFifthLineText");
                    }
                }
                else {
                    this.postalAddressFifthLineTextField = value;
                    this.OnPropertyChanged("PostalAddressFifthLineText");
                }
            }
        }
        
        /// <summary>
        /// This last line follows the same null-first rule as the other five lines.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalAddressSixthLineText {
            get {
                return this.postalAddressSixthLineTextField;
            }
            set {
                if ((this.postalAddressSixthLineTextField != null)) {
                    if ((this.postalAddressSixthLineTextField.Equals(value) != true)) {
                        this.postalAddressSixthLineTextField = value;
                        this.OnPropertyChanged("PostalAddressSixthLineText");
                    }
                }
                else {
                    this.postalAddressSixthLineTextField = value;
                    this.OnPropertyChanged("PostalAddressSixthLineText");
                }
            }
        }
    }
    
    /// <summary>
    /// This class has a string identifier and a code member, and no constructor. The code starts at
    /// its type's default.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="TelefonNummerStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class TelefonNummerStrukturType : PRINOMEXEntityBase<TelefonNummerStrukturType> {
        
        private string telefonNummerIdentifikatorField;
        
        /// <summary>
        /// Unlike the string field, this one is compared in its setter without a null test.
        /// </summary>
        private TelefonNummerAnvendelseKodeType telefonNummerAnvendelseKodeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TelefonNummerIdentifikator {
            get {
                return this.telefonNummerIdentifikatorField;
            }
            set {
                if ((this.telefonNummerIdentifikatorField != null)) {
                    if ((this.telefonNummerIdentifikatorField.Equals(value) != true)) {
                        this.telefonNummerIdentifikatorField = value;
                        this.OnPropertyChanged("TelefonNummerIdentifikator");
                    }
                }
                else {
                    this.telefonNummerIdentifikatorField = value;
                    this.OnPropertyChanged("TelefonNummerIdentifikator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelefonNummerAnvendelseKodeType TelefonNummerAnvendelseKode {
            get {
                return this.telefonNummerAnvendelseKodeField;
            }
            // The direct Equals call means that assigning the value already held, including the
            // starting default, neither stores nor notifies.
            set {
                if ((this.telefonNummerAnvendelseKodeField.Equals(value) != true)) {
                    this.telefonNummerAnvendelseKodeField = value;
                    this.OnPropertyChanged("TelefonNummerAnvendelseKode");
                }
            }
        }
    }
    
    /// <summary>
    /// This class has a single string member and no constructor, so the member starts null.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="EmailAdresseStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class EmailAdresseStrukturType : PRINOMEXEntityBase<EmailAdresseStrukturType> {
        
        private string emailAdresseIdentifikatorField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailAdresseIdentifikator {
            get {
                return this.emailAdresseIdentifikatorField;
            }
            // The address text is stored as given; no format check is done and case is preserved.
            // "A@x" then "a@x" counts as a change and notifies.
            set {
                if ((this.emailAdresseIdentifikatorField != null)) {
                    if ((this.emailAdresseIdentifikatorField.Equals(value) != true)) {
                        this.emailAdresseIdentifikatorField = value;
                        this.OnPropertyChanged("EmailAdresseIdentifikator");
                    }
                }
                else {
                    this.emailAdresseIdentifikatorField = value;
                    this.OnPropertyChanged("EmailAdresseIdentifikator");
                }
            }
        }
    }
}
