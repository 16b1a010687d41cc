using System.Xml.Serialization;

namespace oio.lorbetec.plo._2009._12._31
{
    /// <remarks/>
    public enum FilTypeKodeType
    {

        /// <remarks/>
        txt,

        /// <remarks/>
        rtf,

        /// <remarks/>
        doc,

        /// <summary>
        /// Values are written out as their member names, so renaming a member changes the XML that
        /// is produced and accepted.
        /// </summary>
        docx,

        /// <remarks/>
        jpg,

        /// <remarks/>
        tif,

        /// <remarks/>
        gif,

        /// <remarks/>
        bmp,

        /// <remarks/>
        mpg,

        /// <remarks/>
        dcm,

        /// <remarks/>
        xls,

        xlsx,

        /// <remarks/>
        pdf,

        /// <remarks/>
        zip,

        /// <remarks/>
        png,
        /// <summary>
        /// New file types are added at the end; member order sets the numeric values, and those
        /// must stay the same.
        /// </summary>
        scp,
    }
}
