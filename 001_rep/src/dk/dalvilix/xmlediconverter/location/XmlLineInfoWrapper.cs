/*
 * Adapts an IXmlLineInfo to IHasLocation. Each read of Location takes a new snapshot, so it
 * follows the reader's current line and position.
 */
using System.Xml;

namespace dk.dalvilix.xmlediconverter.location
{
    public class XmlLineInfoWrapper : IHasLocation
    {
        IXmlLineInfo info;

        public XmlLineInfoWrapper(IXmlLineInfo info)
        {
            this.info = info;
        }

        public ILocation Location {
            get
            {
                return new Location(info.LineNumber, info.LinePosition);
            }
        }
    }
}
