using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum BoerneUndersoegelsesKodeType
    {

        /// <remarks/>
        fødsel,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1 uge")]
        Item1uge,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5 uger")]
        Item5uger,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5 måneder")]
        Item5måneder,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1 år")]
        Item1år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2 år")]
        Item2år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3 år")]
        Item3år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("4 år")]
        Item4år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5 år")]
        Item5år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("6 år")]
        Item6år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("7 år")]
        Item7år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("8 år")]
        Item8år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("9 år")]
        Item9år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("10 år")]
        Item10år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("11 år")]
        Item11år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("12 år")]
        Item12år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("13 år")]
        Item13år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("14 år")]
        Item14år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("15 år")]
        Item15år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("16 år")]
        Item16år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("17 år")]
        Item17år,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("18 år")]
        Item18år,

        /// <remarks/>
        andet,
    }
}
