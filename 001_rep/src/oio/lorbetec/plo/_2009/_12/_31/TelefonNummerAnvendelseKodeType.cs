using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum TelefonNummerAnvendelseKodeType
    {

        /// <remarks/>
        hjem,

        /// <remarks/>
        arbejde,

        /// <remarks/>
        sms,

        /// <remarks/>
        mobil,

        /// <remarks/>
        andet,
    }
}
