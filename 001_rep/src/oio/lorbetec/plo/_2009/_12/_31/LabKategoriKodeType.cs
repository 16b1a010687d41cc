using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum LabKategoriKodeType
    {

        /// <remarks/>
        kemi,

        /// <remarks/>
        patologi,

        /// <remarks/>
        mikrobiologi,

        /// <remarks/>
        vaekst,

        /// <remarks/>
        lungefunktion,

        /// <remarks/>
        hjertefunktion,

        /// <remarks/>
        andet,
    }
}
