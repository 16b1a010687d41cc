using System.Xml;

namespace dk.dalvilix.Xml
{
    public static class XmlRequestResponse
    {
        /// <summary>
        /// Binds a response to the command it answers: the attributes the client put on its command (such as an id
        /// of its own) are set on the response's root, so the client can tell which request it answers.
        /// </summary>
        public static void BindResponseToRequestCmd(XmlDocument response, XmlElement requestCmd)
        {
            foreach (XmlAttribute attribute in requestCmd.Attributes)
                response.DocumentElement.SetAttribute(attribute.Name, attribute.Value);
        }

        /// <summary>Appends a copy of an element from another document.</summary>
        public static XmlNode AppendChildX(this XmlNode parent, XmlElement element)
        {
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            return parent.AppendChild(doc.ImportNode(element, true));
        }
    }
}
