using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum BinaerIndholdKodeType
    {

        /// <remarks/>
        tekst,

        /// <remarks/>
        formular,

        /// <remarks/>
        image,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("image1")]
        image1,

        /// <remarks/>
        audiometri,

        /// <remarks/>
        ekg,

        /// <remarks/>
        spirometri,

        /// <remarks/>
        tympanometri,

        /// <remarks/>
        andet,
    }
}
