using System;
using System.Xml.Linq;

namespace dk.dalvilix.xml.Transformation
{
    public interface IXmlTransformations
    {
        /// <summary>
        /// Transforms source with the stylesheet at stylesheetUri; null when the result has no root element.
        /// </summary>
        XDocument Transform(XDocument source, Uri stylesheetUri);
    }
}
