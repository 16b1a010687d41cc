/*
 * Models a three-level serializable tree. A container holds a list of records. Each record holds
 * an identifier string, a timestamp, a handler identifier, a list of codes, comment lines and a
 * list of analysis entries, and each analysis entry pairs one code with one result object. Every
 * class derives from PRINOMEXEntityBase parameterized with itself. Every property setter stores a
 * value and calls OnPropertyChanged with the property's name only when Equals reports a
 * difference. Constructors pre-create the lists and the nested result object, so a new instance
 * can be filled through its getters without null checks.
 */
namespace oio.lorbetec.plo._2009._12._31
{
    /// <summary>
    /// Leaf of the tree. Its DataMember attributes carry no Order, so DataContractSerializer writes
    /// members alphabetically: BoerneSkemaAnalyseKode first, then ResultatStruktur.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="BoerneSkemaAnalyseStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class BoerneSkemaAnalyseStrukturType : PRINOMEXEntityBase<BoerneSkemaAnalyseStrukturType>
    {
        
        private BoerneSkemaAnalyseKodeType boerneSkemaAnalyseKodeField;
        
        private ResultatStrukturType resultatStrukturField;

        /// <summary>
        /// Only ResultatStruktur is pre-created; the code field keeps its type's default.
        /// DataContractSerializer does not run constructors, so a payload lacking ResultatStruktur
        /// leaves the field null after deserialization.
        /// </summary>
        public BoerneSkemaAnalyseStrukturType()
        {
            this.resultatStrukturField = new ResultatStrukturType();
        }

        [System.Runtime.Serialization.DataMember()]
        public BoerneSkemaAnalyseKodeType BoerneSkemaAnalyseKode
        {
            get
            {
                return this.boerneSkemaAnalyseKodeField;
            }
            set
            {
                // Assigning the value already stored is a no-op: nothing is written and no
                // notification is raised.
                if ((this.boerneSkemaAnalyseKodeField.Equals(value) != true))
                {
                    this.boerneSkemaAnalyseKodeField = value;
                    // The name is passed as a literal string, so renaming the property leaves the
                    // announced name unchanged unless the literal is edited too.
                    this.OnPropertyChanged("BoerneSkemaAnalyseKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember()]
        public ResultatStrukturType ResultatStruktur
        {
            get
            {
                return this.resultatStrukturField;
            }
            set
            {
                // Equals cannot be called on a null field, so the else branch stores and announces
                // unconditionally; assigning null over null therefore raises a notification each
                // time.
                if ((this.resultatStrukturField != null))
                {
                    if ((this.resultatStrukturField.Equals(value) != true))
                    {
                        this.resultatStrukturField = value;
                        this.OnPropertyChanged("ResultatStruktur");
                    }
                }
                else
                {
                    this.resultatStrukturField = value;
                    this.OnPropertyChanged("ResultatStruktur");
                }
            }
        }
    }
    
    /// <summary>
    /// Every property declared here has an XmlSerializer Order from 0 to 5, which fixes the element
    /// sequence UUID, BoerneUndersoegelsesKode, DatoTid, BehandlerIdentifikator,
    /// KommentarLinieSamling, BoerneSkemaAnalyseStruktur. XmlSerializer rejects a class that mixes
    /// ordered and unordered members, so a new property needs an Order too. DataContractSerializer
    /// ignores these values and still writes members alphabetically.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="BoerneSkemaStrukturType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class BoerneSkemaStrukturType : PRINOMEXEntityBase<BoerneSkemaStrukturType>
    {
        
        private string uUIDField;
        
        private System.Collections.Generic.List<BoerneUndersoegelsesKodeType> boerneUndersoegelsesKodeField;
        
        private System.DateTime datoTidField;
        
        private string behandlerIdentifikatorField;
        
        private System.Collections.Generic.List<string> kommentarLinieSamlingField;
        
        private System.Collections.Generic.List<BoerneSkemaAnalyseStrukturType> boerneSkemaAnalyseStrukturField;
        /// <summary>
        /// Creates all three lists empty so items can be added through the getters at once; UUID
        /// and BehandlerIdentifikator stay null and DatoTid stays at DateTime's default.
        /// </summary>
        public BoerneSkemaStrukturType()
        {
            this.boerneSkemaAnalyseStrukturField = new System.Collections.Generic.List<BoerneSkemaAnalyseStrukturType>();
            this.kommentarLinieSamlingField = new System.Collections.Generic.List<string>();
            this.boerneUndersoegelsesKodeField = new System.Collections.Generic.List<BoerneUndersoegelsesKodeType>();
}
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMember()]
        public string UUID
        {
            get
            {
                return this.uUIDField;
            }
            set
            {
                if ((this.uUIDField != null))
                {
                    // String Equals is ordinal and case-sensitive: "abc" over "abc" does nothing,
                    // while "ABC" over "abc" stores and announces.
                    if ((this.uUIDField.Equals(value) != true))
                    {
                        this.uUIDField = value;
                        this.OnPropertyChanged("UUID");
                    }
                }
                else
                {
                    this.uUIDField = value;
                    this.OnPropertyChanged("UUID");
                }
            }
        }
        
        /// <summary>
        /// XmlArray writes the list as one wrapper element named after the property, with one child
        /// element per code.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<BoerneUndersoegelsesKodeType> BoerneUndersoegelsesKode
        {
            get
            {
                return this.boerneUndersoegelsesKodeField;
            }
            set
            {
                if ((this.boerneUndersoegelsesKodeField != null))
                {
                    // List does not override Equals, so this is a reference check. The same
                    // instance is a no-op, while a different list with identical items is stored
                    // and announced. Adding or removing items through the getter raises no
                    // notification.
                    if ((this.boerneUndersoegelsesKodeField.Equals(value) != true))
                    {
                        this.boerneUndersoegelsesKodeField = value;
                        this.OnPropertyChanged("BoerneUndersoegelsesKode");
                    }
                }
                else
                {
                    this.boerneUndersoegelsesKodeField = value;
                    this.OnPropertyChanged("BoerneUndersoegelsesKode");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMember()]
        public System.DateTime DatoTid
        {
            get
            {
                return this.datoTidField;
            }
            set
            {
                // DateTime.Equals compares ticks only, so the same instant with a different
                // DateTimeKind counts as unchanged and the stored Kind is kept.
                if ((this.datoTidField.Equals(value) != true))
                {
                    this.datoTidField = value;
                    this.OnPropertyChanged("DatoTid");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.Runtime.Serialization.DataMember()]
        public string BehandlerIdentifikator
        {
            get
            {
                return this.behandlerIdentifikatorField;
            }
            set
            {
                if ((this.behandlerIdentifikatorField != null))
                {
                    if ((this.behandlerIdentifikatorField.Equals(value) != true))
                    {
                        this.behandlerIdentifikatorField = value;
                        this.OnPropertyChanged("BehandlerIdentifikator");
                    }
                }
                else
                {
                    this.behandlerIdentifikatorField = value;
                    this.OnPropertyChanged("BehandlerIdentifikator");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LinieTekst", IsNullable=false)]
        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<string> KommentarLinieSamling
        {
            get
            {
                return this.kommentarLinieSamlingField;
            }
            set
            {
                if ((this.kommentarLinieSamlingField != null))
                {
                    if ((this.kommentarLinieSamlingField.Equals(value) != true))
                    {
                        this.kommentarLinieSamlingField = value;
                        this.OnPropertyChanged("KommentarLinieSamling");
                    }
                }
                else
                {
                    this.kommentarLinieSamlingField = value;
                    this.OnPropertyChanged("KommentarLinieSamling");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<BoerneSkemaAnalyseStrukturType> BoerneSkemaAnalyseStruktur
        {
            get
            {
                return this.boerneSkemaAnalyseStrukturField;
            }
            set
            {
                if ((this.boerneSkemaAnalyseStrukturField != null))
                {
                    if ((this.boerneSkemaAnalyseStrukturField.Equals(value) != true))
                    {
                        this.boerneSkemaAnalyseStrukturField = value;
                        this.OnPropertyChanged("BoerneSkemaAnalyseStruktur");
                    }
                }
                else
                {
                    this.boerneSkemaAnalyseStrukturField = value;
                    this.OnPropertyChanged("BoerneSkemaAnalyseStruktur");
                }
            }
        }
    }
    /// <summary>
    /// Top of the tree: a single list of records, with no XmlSerializer Order attributes of its
    /// own.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="BoerneSkemaSamlingType", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class BoerneSkemaSamlingType : PRINOMEXEntityBase<BoerneSkemaSamlingType>
    {
        
        private System.Collections.Generic.List<BoerneSkemaStrukturType> boerneSkemaStrukturField;

        public BoerneSkemaSamlingType()
        {
            this.boerneSkemaStrukturField = new System.Collections.Generic.List<BoerneSkemaStrukturType>();
        }

        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<BoerneSkemaStrukturType> BoerneSkemaStruktur
        {
            get
            {
                return this.boerneSkemaStrukturField;
            }
            set
            {
                if ((this.boerneSkemaStrukturField != null))
                {
                    // After a replacement, a caller still holding the old list keeps editing that
                    // list rather than the one this object now exposes.
                    if ((this.boerneSkemaStrukturField.Equals(value) != true))
                    {
                        this.boerneSkemaStrukturField = value;
                        this.OnPropertyChanged("BoerneSkemaStruktur");
                    }
                }
                else
                {
                    this.boerneSkemaStrukturField = value;
                    this.OnPropertyChanged("BoerneSkemaStruktur");
                }
            }
        }
    }
}
