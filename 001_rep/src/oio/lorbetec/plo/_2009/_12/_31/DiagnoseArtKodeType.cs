using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum DiagnoseArtKodeType
    {

        /// <remarks/>
        A,

        /// <remarks/>
        B,

        /// <remarks/>
        G,

        /// <remarks/>
        H,

        /// <remarks/>
        M,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("+")]
        Item,
    }
}
