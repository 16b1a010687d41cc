using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum KlassifikationsIdentifikatorType
    {

        /// <remarks/>
        ICD10,

        /// <remarks/>
        SKS,

        /// <remarks/>
        ICPC,

        /// <remarks/>
        ICPCE,

        /// <remarks/>
        ORGANKAPITEL,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("ICD-DA")]
        ICDDA,

        /// <remarks/>
        ATC,

        /// <remarks/>
        FDI,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PRINOMEX-BK")]
        FNUXBK,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PRINOMEX-PA")]
        FNUXPA,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PRINOMEX-DK")]
        FNUXDK,
    }
}
