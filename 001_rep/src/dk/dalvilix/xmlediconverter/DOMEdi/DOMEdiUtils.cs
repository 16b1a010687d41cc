/*
 * Reads values from an XDocument that holds an EDIFACT interchange as nested elements, using the
 * name constants below for XPath lookups and element matching. Each field reader builds one
 * positional XPath string and passes it to DOMUtils.xpathvalue. The formatted-text reader walks
 * mixed text and formatting markup recursively, passing one list by ref so that adjacent pieces
 * with equal formats merge into a single run. The error collector moves FEJL elements into
 * PosErrors and takes their positions from attributes through the getAtt overloads, which return a
 * default when an attribute is missing or cannot be parsed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using dk.dalvilix.xmlediconverter.Chars;
using dk.dalvilix.xmlediconverter.DOM;
using dk.dalvilix.xmlediconverter.Error;
using dk.dalvilix.xmlediconverter.location;
using dk.dalvilix.xmlediparser.Edi;
using static dk.dalvilix.xmlediconverter.DOMEdi.DOMEdiUtils;

namespace dk.dalvilix.xmlediconverter.DOMEdi
{
    class DOMEdiUtils
    {
        public const string EDIFACT = "Edifact";
        public const string BREV = "Brev";
        public const string BREVINDHOLD = "BrevIndhold";
        public const string XFTXSEG = "XFTX";
        public const string FTXSEG = "FTX";
        public const string UNBSEG = "UNB";
        public const string UNHSEG = "UNH";
        public const string UNTSEG = "UNT";
        public const string UNZSEG = "UNZ";
        public const string UNOSEG = "UNO";
        public const string OBJ = "OBJ";
        public const string ELM = "Elm";
        public const string SUBELM = "SubElm";
        public const string MINOCCURSATT = "minOccurs";
        public const string MAXOCCURSATT = "maxOccurs";
        public const string NOFORMATATT = "noFormat";
        public const string HIDDENATT = "hidden";
        public const string BINARYATT = "binary";
        public const string BASE64ATT = "base64";
        public const string FIXEDFONT = "FixedFont";
        public const string RIGHT = "Right";
        public const string CENTER = "Center";
        public const string BOLD = "Bold";
        public const string UNDERLINE = "Underline";
        public const string ITALIC = "Italic";
        public const string BREAK = "Break";
        public const string SPACE = "Space";
        public const string LINIEATT = "linie";
        public const string POSITIONATT = "position";
        public const string COMPARABLEATT = "comparable";
        public const string FEJL = "FEJL";

        /// <summary>
        /// The list starts as null and is only created when the first child node is visited. An
        /// element with no child nodes therefore returns null rather than an empty list, so callers
        /// must handle null.
        /// </summary>
        public static List<EdiUtils.FormattedText> readFormattedTexts(XElement e, EdiUtils.Format f)
        {
            List<EdiUtils.FormattedText> l = null;
            readFormattedTextsFromChildren(e, f, ref l);
            return l;
        }

        /// <summary>
        /// Child nodes are visited in document order, so runs are appended in text order. Nested
        /// formatting elements come back here with a derived format, which makes the recursion as
        /// deep as the markup nesting.
        /// </summary>
        static void readFormattedTextsFromChildren(XElement e, EdiUtils.Format f, ref List<EdiUtils.FormattedText> l)
        {
            foreach (XNode n in e.Nodes())
            {
                readFormattedTexts(n, f, ref l);
            }
        }
        static void readFormattedTexts(XNode n, EdiUtils.Format f, ref List<EdiUtils.FormattedText> l)
        {
            // Lazy creation happens here rather than in the public entry point, and this is why an
            // empty element yields null.
            if (l == null)
            {
                l = new List<EdiUtils.FormattedText>();
            }
            
            switch (n.NodeType)
            {
                case XmlNodeType.Element:
                    {
                        XElement e = (XElement) n;

                        // Each formatting element passes the format returned by the matching Set
                        // call on f to its children. Break and Space add text in the current
                        // format.
                        switch (e.Name.LocalName)
                        {
                            case FIXEDFONT:
                                {
                                    readFormattedTextsFromChildren(e, f.SetFixed(), ref l);
                                    break;
                                }
                            case CENTER:
                                {
                                    readFormattedTextsFromChildren(e, f.SetCenter(), ref l);
                                    break;
                                }
                            case RIGHT:
                                {
                                    readFormattedTextsFromChildren(e, f.SetRight(), ref l);
                                    break;
                                }
                            case BOLD:
                                {
                                    readFormattedTextsFromChildren(e, f.SetBold(), ref l);
                                    break;
                                }
                            case ITALIC:
                                {
                                    readFormattedTextsFromChildren(e, f.SetItalic(), ref l);
                                    break;
                                }
                            case UNDERLINE:
                                {
                                    readFormattedTextsFromChildren(e, f.SetUnderline(), ref l);
                                    break;
                                }
                            case BREAK:
                                {
                                    // Appending to the last run only when formats compare equal
                                    // keeps the list minimal. For example, text "a", then Break,
                                    // then text "b" in the same format become one run "a\r\nb",
                                    // not three runs.
                                    if (l.Count > 0 && l.Last().format.Equals(f))
                                    {
                                        l.Last().text += CharUtils.crlf;
                                    }
                                    else
                                    {
                                        l.Add(new EdiUtils.FormattedText(f, CharUtils.crlf));
                                    }
                                    break;
                                }
                            case SPACE:
                                {
                                    if (l.Count > 0 && l.Last().format.Equals(f))
                                    {
                                        l.Last().text += " ";
                                    }
                                    else
                                    {
                                        l.Add(new EdiUtils.FormattedText(f, ' '));
                                    }
                                    break;
                                }
                            // Elements with any other name are skipped together with their whole
                            // subtree, so their text never reaches the list.
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                case XmlNodeType.Text:
                    {
                        if (l.Count > 0 && l.Last().format.Equals(f))
                        {
                            l.Last().text += ((XText)n).Value;
                        }
                        else
                        {
                            l.Add(new EdiUtils.FormattedText(f, ((XText)n).Value));
                        }
                        break;
                    }
                // XCData has its own node type in LINQ to XML, so it needs its own case. Without
                // it, CDATA content would fall into the default case and be lost. The literal
                // value is merged exactly like plain text.
                case XmlNodeType.CDATA:
                    {
                        if (l.Count > 0 && l.Last().format.Equals(f))
                        {
                            l.Last().text += ((XCData)n).Value;
                        }
                        else
                        {
                            l.Add(new EdiUtils.FormattedText(f, ((XCData)n).Value));
                        }
                        break;
                    }
                // Comments, processing instructions and other node kinds add nothing.
                default:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// XPath positions are 1-based, so idx must be at least 1. For idx 2 the path is
        /// "./Edifact/Brev[2]/UNH/Elm[2]/SubElm[1]".
        /// </summary>
        public static string getBrevType(XDocument domedi, int idx)
        {
            string x = "./" + EDIFACT + "/" + BREV + "[" + idx + "]/" + UNHSEG + "/" + ELM + "[2]/" + SUBELM + "[1]";

            return DOMUtils.xpathvalue(domedi, x);
        }

        /// <summary>
        /// Same element as the Brev type, but the fifth sub-element.
        /// </summary>
        public static string getBrevVersion(XDocument domedi, int idx)
        {
            string x = "./" + EDIFACT + "/" + BREV + "[" + idx + "]/" + UNHSEG + "/" + ELM + "[2]/" + SUBELM + "[5]";

            return DOMUtils.xpathvalue(domedi, x);
        }

        /// <summary>
        /// This reader and the next three read the single UNB segment under the root, so they take
        /// no Brev index. Only the Elm position differs between them.
        /// </summary>
        public static string getKuvertNr(XDocument domedi)
        {
            string x = "./" + EDIFACT + "/" + UNBSEG + "/" + ELM + "[5]/" + SUBELM + "[1]";

            return DOMUtils.xpathvalue(domedi, x);
        }

        public static string getAfsEAN(XDocument domedi)
        {
            string x = "./" + EDIFACT + "/" + UNBSEG + "/" + ELM + "[2]/" + SUBELM + "[1]";

            return DOMUtils.xpathvalue(domedi, x);
        }

        public static string getModtEAN(XDocument domedi)
        {
            string x = "./" + EDIFACT + "/" + UNBSEG + "/" + ELM + "[3]/" + SUBELM + "[1]";

            return DOMUtils.xpathvalue(domedi, x);
        }
        /// <summary>
        /// The first sub-element of the first element of the idx-th Brev's UNH segment.
        /// </summary>
        public static string getBrevIdentifier(XDocument domedi, int idx)
        {
            string x = "./" + EDIFACT + "/" + BREV + "[" + idx + "]/" + UNHSEG + "/" + ELM + "[1]/" + SUBELM + "[1]";

            return DOMUtils.xpathvalue(domedi, x);
        }
        public static string getKuvkvit(XDocument domedi)
        {
            string x = "./" + EDIFACT + "/" + UNBSEG + "/" + ELM + "[9]/" + SUBELM + "[1]";

            return DOMUtils.xpathvalue(domedi, x);
        }
        /// <summary>
        /// HasFejl uses this to look up FEJL children in the same namespace as the element being
        /// checked.
        /// </summary>
        public static string getNS(XElement element)
        {
            return element.Name.NamespaceName;
        }

        /// <summary>
        /// deep selects all descendants rather than direct children only. With ignore set, nothing
        /// is reported and the result stays false, but remove still detaches each FEJL element. The
        /// result is true only when at least one FEJL element was found and ignore is false.
        /// </summary>
        public static bool HasFejl(XElement element, ref PosErrors errors, bool deep, bool remove, bool ignore)
        {
            bool returnvalue = false;

            XNamespace ns = getNS(element);
            IEnumerable<XElement> fejl;

            if (deep)
            { 
                fejl = element.Descendants(ns + FEJL);
            }
            else
            {
                fejl = element.Elements(ns + FEJL);
            }
            // The query is materialized before the loop because e.Remove() changes the tree.
            // Removing nodes while the lazy Descendants or Elements query is still enumerating
            // would disturb the iteration.
            fejl = fejl.ToList();

            foreach (XElement e in fejl)
            {
                if (!ignore)
                {
                    returnvalue = true;
                    // A FEJL element with both linie and position attributes is reported at that
                    // spot. Otherwise only its text is recorded.
                    Location l = getLocation(e);

                    if (l != null)
                    {
                        // errors is passed by ref, so AddError works on the caller's variable
                        // itself.
                        PosErrors.AddError(ref errors, l.Line, l.Pos, e.Value);
                    }
                    else
                    {
                        PosErrors.AddError(ref errors, e.Value);
                    }
                }
                if (remove)
                {
                    e.Remove();
                }
            }
            return returnvalue;
        }

        public static int? getMinOccurs(XElement e)
        {
            // -1 serves as the "absent" marker, so a missing, non-numeric or literal "-1"
            // attribute gives null.
            int? value = getAtt(e, MINOCCURSATT, -1);

            if (value == -1)
            {
                value = null;
            }
            return value;
        }

        public static int? getMaxOccurs(XElement e)
        {
            int? value = getAtt(e, MAXOCCURSATT, -1);

            if (value == -1)
            {
                value = null;
            }
            return value;
        }

        /// <summary>
        /// Both attributes must parse to values of 0 or more. For example, linie="3" with position
        /// missing gives null, not a partial location.
        /// </summary>
        public static Location getLocation(XElement e)
        {
            Location location = null;
            int linie = getAtt(e, LINIEATT, -1);
            int position = getAtt(e, POSITIONATT, -1);

            if (linie > -1 && position > -1)
            {
                location = new Location(linie, position);
            }
            return location;
        }

        public static int getAtt(XElement e, XName attname, int def)
        {
            int value = def;

            // The empty-string default makes TryParse fail for a missing attribute. TryParse sets
            // value to 0 on failure, so def has to be assigned again.
            if (!int.TryParse(getAtt(e, attname, ""), out value))
            {
                value = def;
            }
            return value;
        }

        public static bool getAtt(XElement e, XName attname, bool def)
        {
            bool value = def;

            // bool.TryParse accepts only "true" or "false", case-insensitively. A value such as
            // "yes" or "1" returns def.
            if (!bool.TryParse(getAtt(e, attname, ""), out value))
            {
                value = def;
            }
            return value;
        }

        public static string getAtt(XElement e, XName attname, string def)
        {
            string value = def;
            // A present but empty attribute returns an empty string, not def; only a missing
            // attribute falls back to def.
            XAttribute att = e.Attribute(attname);

            if (att != null)
            {
                value = att.Value;
            }
            return value;
        }
    }
}
