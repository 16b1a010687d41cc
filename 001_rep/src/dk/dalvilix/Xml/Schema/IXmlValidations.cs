using System.Xml.Linq;
using System.Xml.Schema;

namespace dk.dalvilix.Xml.Schema
{
    public interface IXmlValidations
    {
        /// <summary>
        /// Validates doc against the schema of its root namespace and hands each problem to handler;
        /// true when no error was found.
        /// </summary>
        bool validate(XDocument doc, ValidationEventHandler handler);
    }
}
