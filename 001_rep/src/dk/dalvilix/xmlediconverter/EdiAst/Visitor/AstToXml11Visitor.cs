/*
 * Writes an AST as an XML document whose element names follow the tree: Edifact, Brev,
 * BrevIndhold, then each segment group and segment under its own name, then Elm and SubElm with
 * the value as text. A node gets linie and position attributes when it has a Location. The hidden,
 * binary and base64 flags appear as attributes with the value True. Brev content and segment
 * groups are walked by their own start handlers, which then return false, and their end handlers
 * close the element. Attributes are always written right after WriteStartElement, because
 * XmlWriter rejects attributes once element content has been written.
 */
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using System.Xml;

namespace dk.dalvilix.xmlediconverter.EdiAst.Visitor
{
    public class AstToXml11Visitor : IAstVisitor
    {
        private XmlWriter w;

        public AstToXml11Visitor(XmlWriter w)
        {
            this.w = w;
        }

        /// <summary>
        /// Writes nothing when Location is null, so nodes built without a position get no linie or
        /// position attributes.
        /// </summary>
        void writeLocation(AstObject astObject)
        {
            if (astObject.Location != null)
            {
                w.WriteAttributeString("linie", astObject.Location.Line.ToString());
                w.WriteAttributeString("position", astObject.Location.Pos.ToString());
            }
        }

        public bool visitAstEdifactStart(AstEdifact astObject, object data)
        {
            w.WriteStartDocument();
            w.WriteStartElement("Edifact");
            writeLocation(astObject);
            return true;
        }

        public bool visitAstEdifactEnd(AstEdifact astObject, object data)
        {
            w.WriteEndElement();
            w.WriteEndDocument();
            return true;
        }

        public bool visitAstBrevStart(AstBrev astObject, object data)
        {
            w.WriteStartElement("Brev");
            writeLocation(astObject);
            return true;
        }

        public bool visitAstBrevEnd(AstBrev astObject, object data)
        {
            w.WriteEndElement();
            return true;
        }

        public bool visitAstBrevIndholdStart(AstBrevIndhold astObject, object data)
        {
            w.WriteStartElement("BrevIndhold");
            writeLocation(astObject);
            astObject.acceptAsSegmentOwner(this, data);
            return false;
        }

        public bool visitAstBrevIndholdEnd(AstBrevIndhold astObject, object data)
        {
            w.WriteEndElement();
            return true;
        }

        public bool visitAstSegmentGroupStart(AstSegmentGroup astObject, object data)
        {
            w.WriteStartElement(astObject.Name);
            writeLocation(astObject);
            // A hidden group gets no elements of its own written, only its member segments.
            if (astObject.IsHidden)
            {
                // "" + true gives "True", the form that bool.ToString uses.
                w.WriteAttributeString("hidden", "" + true);
            }
            else
            {
                // The group's own elements are written before the member segments.
                foreach (AstElement elm in astObject.Elms)
                {
                    elm.accept(this, data);
                }
            }
            astObject.acceptAsSegmentOwner(this, data);
            return false;
        }

        public bool visitAstSegmentGroupEnd(AstSegmentGroup astObject, object data)
        {
            w.WriteEndElement();
            return true;
        }

        public bool visitAstSegmentStart(AstSegment astObject, object data)
        {
            w.WriteStartElement(astObject.Name);
            writeLocation(astObject);
            if (astObject.IsBinary)
            {
                w.WriteAttributeString("binary", "" + true);
            }
            return true;
        }

        public bool visitAstSegmentEnd(AstSegment astObject, object data)
        {
            w.WriteEndElement();
            return true;
        }

        public bool visitAstElementStart(AstElement astObject, object data)
        {
            w.WriteStartElement("Elm");
            writeLocation(astObject);
            return true;
        }

        public bool visitAstElementEnd(AstElement astObject, object data)
        {
            w.WriteEndElement();
            return true;
        }

        public bool visitAstSubElement(AstSubElement astObject, object data)
        {
            w.WriteStartElement("SubElm");
            writeLocation(astObject);
            if (astObject.IsBase64) 
                w.WriteAttributeString("base64", "" + true);
            // The value becomes element text, so XmlWriter escapes any markup characters in it.
            // Base64 content is written as the string it already is.
            w.WriteValue(astObject.Value);
            w.WriteEndElement();
            return true;
        }
    }
}
