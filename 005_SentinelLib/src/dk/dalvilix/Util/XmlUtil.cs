using System.IO;
using System.Xml;

namespace dk.dalvilix.Util
{
    public static class XmlUtil
    {
        /// <summary>
        /// The document as indented text, declaration included.
        /// </summary>
        public static string FormatXml(XmlDocument doc)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.Formatting = Formatting.Indented;
            doc.WriteTo(xw);
            xw.Flush();
            return sw.ToString();
        }
    }
}
