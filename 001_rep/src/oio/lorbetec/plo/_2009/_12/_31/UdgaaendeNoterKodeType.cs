using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum UdgaaendeNoterKodeType
    {

        /// <remarks/>
        henvisning,

        /// <remarks/>
        rekvisition,

        /// <remarks/>
        epikrise,

        /// <remarks/>
        korrespondance,

        /// <remarks/>
        email,

        /// <remarks/>
        blanket,
    }
}
