/*
 * XPath and child-lookup helpers over LINQ to XML nodes that turn failures into fallback values
 * instead of exceptions. xpathnodelist gives null, xpathvalue gives the caller's default (an empty
 * string in the two-argument form), and xpathint gives its default. xpathint builds on the
 * two-argument xpathvalue, so an empty or unparsable result ends up as the int default. XNodeList
 * wraps a node or element sequence in a List<XNode> so the results can be indexed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace dk.dalvilix.xmlediconverter.DOM
{
    public class DOMUtils
    {
        public static XNodeList xpathnodelist(XNode node, String xpath)
        {
            // Any exception from the selection, such as malformed XPath, leaves the result null
            // rather than an empty list, so callers must check for null.
            XNodeList res = null;
            try {
                res = new XNodeList(node.XPathSelectElements(xpath));
            } catch (Exception) {
            }
            return res;
        }

        /// <summary>
        /// The XPath result is turned into text with ToString, and a node set into the text of its
        /// first node, as XPath's string() gives it; on any failure the default is returned.
        /// </summary>
        public static String xpathvalue(XNode node, String xpath, String def)
        {
            String res = def;
            try {
                object value = node.XPathEvaluate(xpath);
                // An empty node set still goes through string() and yields an empty string, not
                // the default; the default only comes back when evaluation throws.
                res = (value is IEnumerable<object> ? node.XPathEvaluate("string(" + xpath + ")") : value).ToString();
            } catch (Exception) {
            }
            return res;
        }

        public static String xpathvalue(XNode node, String xpath)
        {
            return xpathvalue(node, xpath, "");
        }

        public static int xpathint(XNode node, String xpath, int def)
        {
            // The two-argument call supplies an empty-string default, which Int32.Parse rejects,
            // so a missing value falls through to def. For example "42" gives 42, while "4.2" or
            // "" gives def.
            String val = xpathvalue(node, xpath);
            int res = def;
            try {
                res = Int32.Parse(val);
            } catch (Exception) {
            }
            return res;
        }

        public static int xpathint(XNode node, String xpath)
        {
            return xpathint(node, xpath, 0);
        }

        public static XElement getchildbyname(XElement mother, String childname, int childnum)
        {
            XElement res = null;
            // XName.Get with no namespace matches only children whose name has no namespace, and
            // the list keeps document order.
            XNodeList list = new XNodeList(mother.Elements(XName.Get(childname)));
            // childnum is zero-based, so a mother with two matching children returns null for
            // childnum 2.
            if (childnum < list.Count) {
                res = (XElement)list[childnum];
            }
            return res;
        }
    }

    public class XNodeList : List<XNode>
    {
        public XNodeList(IEnumerable<XNode> nodes)
        {
            AddRange(nodes);
        }
       
        /// <summary>
        /// An IEnumerable&lt;XElement&gt; argument picks this overload because the match is exact,
        /// and inside it the private AddRange below is chosen over List's AddRange.
        /// </summary>
        public XNodeList(IEnumerable<XElement> elements)
        {
            AddRange(elements);
        }

        private void AddRange(IEnumerable<XElement> elements)
        {
            foreach (XElement elm in elements) {
                Add(elm);
            }
        }
    }
}
