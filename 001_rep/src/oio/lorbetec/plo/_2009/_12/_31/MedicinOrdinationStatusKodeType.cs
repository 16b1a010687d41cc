using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum MedicinOrdinationStatusKodeType
    {

        /// <remarks/>
        normal,

        /// <remarks/>
        fast,

        /// <remarks/>
        seponeret,
    }
}
