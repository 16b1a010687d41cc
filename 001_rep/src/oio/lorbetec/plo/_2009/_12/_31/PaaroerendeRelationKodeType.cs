using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum PaaroerendeRelationKodeType
    {

        /// <remarks/>
        vaerge,

        /// <remarks/>
        mor,

        /// <remarks/>
        far,

        /// <remarks/>
        bror,

        /// <remarks/>
        soester,

        /// <remarks/>
        soen,

        /// <remarks/>
        datter,

        /// <remarks/>
        partner,

        /// <remarks/>
        mand,

        /// <remarks/>
        hustru,

        /// <remarks/>
        aegtefaelle,

        /// <remarks/>
        andet,
    }
}
