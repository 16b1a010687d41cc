using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum GenudleveringsIntervalKodeType
    {

        /// <remarks/>
        DageMellemGenudlevering,

        /// <remarks/>
        UgerMellemGenudlevering,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("M\u00E5nederMellemGenudlevering")]
        Mu00E5nederMellemGenudlevering,
    }
}
