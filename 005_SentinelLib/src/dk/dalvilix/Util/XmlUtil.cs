using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Xml;

namespace dk.dalvilix.Util
{
    /// <summary>
    /// Reading and writing simple values in XML: a value is the text of the node an XPath names (an element or an
    /// attribute). Dates are written "yyyy-MM-dd HH:mm:ss", booleans "true"/"false" (read also as "1"/"0").
    /// </summary>
    public static class XmlUtil
    {
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>The text at xpath, or null when there is no such node.</summary>
        public static string Value(XmlNode node, string xpath)
        {
            return node.SelectSingleNode(xpath)?.InnerText;
        }

        /// <summary>The value at xpath as a T, or defaultValue when there is no such node or it can't be read as a T.</summary>
        public static T Value<T>(this XmlNode node, string xpath, T defaultValue)
        {
            string text = Value(node, xpath);
            if (text == null)
                return defaultValue;
            try
            {
                return (T)FromText(text, typeof(T));
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        public static object FromText(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string))
                return text;
            text = text.Trim();
            if (type == typeof(bool))
                return text == "1" || (text != "0" && bool.Parse(text));
            if (type == typeof(DateTime))
            {
                if (DateTime.TryParseExact(text, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d))
                    return d;
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public static string ToText(object value)
        {
            if (value is DateTime d)
                return d.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            if (value is bool b)
                return b ? "true" : "false";
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>Sets the text of element's child named name, making the child when it is missing.</summary>
        public static void SetValue(this XmlElement element, string name, object value)
        {
            XmlElement child = element[name] ?? (XmlElement)element.AppendChild(element.OwnerDocument.CreateElement(name));
            child.InnerText = ToText(value);
        }

        /// <summary>The nodes at xpath; none when node is null.</summary>
        public static XmlNodeList Nodes(XmlNode node, string xpath)
        {
            return node?.SelectNodes(xpath) ?? new XmlDocument().ChildNodes;
        }

        /// <summary>The first node at xpath, or null (also when node is null).</summary>
        public static XmlNode Node(XmlNode node, string xpath)
        {
            return node?.SelectSingleNode(xpath);
        }

        /// <summary>The first element at xpath, or null (also when node is null).</summary>
        public static XmlElement Element(XmlNode node, string xpath)
        {
            return Node(node, xpath) as XmlElement;
        }

        /// <summary>The elements at xpath; an empty list when node is null.</summary>
        public static List<XmlElement> Elements(this XmlNode node, string xpath)
        {
            return Nodes(node, xpath).OfType<XmlElement>().ToList();
        }

        /// <summary>Appends a new child element named name and returns it.</summary>
        public static XmlElement AddE(this XmlElement element, string name)
        {
            return (XmlElement)element.AppendChild(element.OwnerDocument.CreateElement(name));
        }

        /// <summary>Appends a new child element named name holding text and returns it.</summary>
        public static XmlElement AddE(this XmlElement element, string name, string text)
        {
            XmlElement child = AddE(element, name);
            child.InnerText = text ?? "";
            return child;
        }

        /// <summary>Appends a copy of child (from any document) to element.</summary>
        public static void Add(this XmlElement element, XmlElement child)
        {
            element.AppendChild(element.OwnerDocument.ImportNode(child, true));
        }

        /// <summary>A deep copy of element in a document of its own.</summary>
        public static XmlElement Copy(XmlElement element)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.ImportNode(element, true));
            return doc.DocumentElement;
        }

        /// <summary>Writes each entry of the dictionary as a child element named by its key, holding its value.</summary>
        public static void WriteDictionary(IDictionary dictionary, XmlElement element)
        {
            foreach (DictionaryEntry entry in dictionary)
                SetValue(element, XmlConvert.EncodeLocalName(entry.Key.ToString()), entry.Value);
        }
    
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
