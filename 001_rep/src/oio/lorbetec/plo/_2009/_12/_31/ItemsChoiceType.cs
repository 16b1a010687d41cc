using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum ItemsChoiceType
    {

        /// <remarks/>
        b,

        /// <remarks/>
        i,

        /// <remarks/>
        u,
    }
}
