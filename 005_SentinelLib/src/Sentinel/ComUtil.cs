/*
 * Commands are built by creating an empty document element with makeSimpleCommand and then
 * appending children to it: addParameter adds plain parameters, and FillRecord sets TableName and
 * adds one DataElement per field through setRecordValue. Every lookup by field name goes through
 * Element. Every typed value is written by SetTypedValue, which picks the element name with
 * ValueElementName. Readers take the first child whose name ends in "Value" and convert its text,
 * falling back to the caller's default. The Move methods shift FieldName and value elements
 * between the DataElements and WhereElements containers of the same record.
 */
using System;
using System.Linq;
using System.Xml;
using dk.dalvilix.Util;

namespace Sentinel
{
    /// <summary>
    /// Builds and reads the XML commands that clients, the server and the Exchange send each other.
    ///
    /// A simple command is an element named by the command with one child element per parameter, holding the value
    /// as text (XmlUtil.ToText: dates "yyyy-MM-dd HH:mm:ss", booleans "true"/"false", numbers invariant):
    ///   &lt;keepalive&gt;&lt;ydernr&gt;012345&lt;/ydernr&gt;&lt;/keepalive&gt;
    /// A record (DataRecord) names its table and holds typed field values, and for update/delete the fields to match:
    ///   &lt;DataRecord&gt;
    ///     &lt;TableName&gt;Haendelse&lt;/TableName&gt;
    ///     &lt;DataElements&gt;&lt;DataElement&gt;&lt;FieldName&gt;Cpr&lt;/FieldName&gt;&lt;StringValue&gt;0101011234&lt;/StringValue&gt;&lt;/DataElement&gt;...&lt;/DataElements&gt;
    ///     &lt;WhereElements&gt;&lt;WhereElement&gt;&lt;FieldName&gt;S_Id&lt;/FieldName&gt;&lt;IntValue&gt;7&lt;/IntValue&gt;&lt;Operator&gt;=&lt;/Operator&gt;&lt;/WhereElement&gt;...&lt;/WhereElements&gt;
    ///   &lt;/DataRecord&gt;
    /// The value element is StringValue, IntValue, DoubleValue, BoolValue or DateTimeValue; a field with no value
    /// element is NULL. An insert command is &lt;insert&gt; holding one DataRecord.
    /// </summary>
    public static class ComUtil
    {
        /// <summary>
        /// The result holds only an empty element named by the command; parameters are appended to
        /// it afterwards.
        /// </summary>
        public static XmlDocument makeSimpleCommand(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement(name));
            return doc;
        }

        /// <summary>
        /// names and values are paired by index, so values must be at least as long as names or
        /// indexing throws; the parameters keep the order of names.
        /// </summary>
        public static XmlDocument makeSimpleCommand(string name, string[] names, object[] values)
        {
            XmlDocument doc = makeSimpleCommand(name);
            for (int i = 0; i < names.Length; i++)
                addParameter(doc, names[i], values[i]);
            return doc;
        }

        public static void addParameter(XmlDocument doc, string name, object value)
        {
            // Each call appends a new child even when one of that name exists, so a repeated name
            // gives repeated children; a null value leaves the child empty rather than out.
            doc.DocumentElement.AppendChild(doc.CreateElement(name)).InnerText = value == null ? "" : XmlUtil.ToText(value);
        }

        /// <summary>Makes emptyDoc's document element a DataRecord of table with the given fields.</summary>
        public static void addRecord(XmlDocument emptyDoc, string table, string[] names, object[] values)
        {
            // emptyDoc must have no document element yet: an XmlDocument takes only one, so
            // AppendChild throws InvalidOperationException otherwise.
            XmlElement record = emptyDoc.CreateElement("DataRecord");
            emptyDoc.AppendChild(record);
            FillRecord(record, table, names, values);
        }

        /// <summary>An insert command of one record. With skipNulls the fields whose value is null are left out.</summary>
        public static XmlDocument makeinsert(string table, string[] names, object[] values, bool skipNulls)
        {
            XmlDocument doc = makeSimpleCommand("insert");
            XmlElement record = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("DataRecord"));
            // keep lists the indexes to write. Example: names {A,B,C} and values {1,null,3} with
            // skipNulls give keep {0,2}, so B is absent; without skipNulls B gets a DataElement
            // with no value element, which reads as NULL.
            int[] keep = Enumerable.Range(0, names.Length).Where(i => !skipNulls || values[i] != null).ToArray();
            FillRecord(record, table, keep.Select(i => names[i]).ToArray(), keep.Select(i => values[i]).ToArray());
            return doc;
        }

        private static void FillRecord(XmlElement record, string table, string[] names, object[] values)
        {
            record.SetValue("TableName", table);
            // DataElements is created even when there are no fields; because fields go through
            // setRecordValue, a name repeated in names (ignoring case) overwrites the first
            // DataElement instead of adding a second.
            GetOrCreate(record, "DataElements");
            for (int i = 0; i < names.Length; i++)
                setRecordValue(record, names[i], values[i]);
        }

        /// <summary>A ydernr as 6 digits with leading zeros; one that isn't a number only trimmed.</summary>
        public static string NormalizeYdernr(string ydernr)
        {
            string trimmed = (ydernr ?? "").Trim();
            // Example: " 12345 " becomes "012345", "+7" becomes "000007", "1234567" stays as is
            // because D6 only pads, "-5" is negative so it comes back as "-5", and "12a" comes
            // back unchanged.
            return int.TryParse(trimmed, out int n) && n >= 0 ? n.ToString("D6") : trimmed;
        }

        public static string TableName(XmlElement record)
        {
            return XmlUtil.Value(record, "TableName", "").Trim();
        }

        public static T FieldValue<T>(XmlNode record, string name, T defaultValue)
        {
            // Returns defaultValue when the field is missing, when it has no value element (NULL)
            // or when its text fails to convert with FormatException.
            return ElementValue(Element(record, "DataElements/DataElement", name), defaultValue);
        }

        public static T WhereValue<T>(XmlElement record, string name, T defaultValue)
        {
            return ElementValue(Element(record, "WhereElements/WhereElement", name), defaultValue);
        }

        /// <summary>
        /// Updates the first DataElement whose FieldName matches ignoring case, otherwise appends a
        /// new one carrying name as given.
        /// </summary>
        public static void setRecordValue(XmlElement record, string name, object value)
        {
            XmlElement element = Element(record, "DataElements/DataElement", name)
                ?? NewElement(GetOrCreate(record, "DataElements"), "DataElement", name);
            SetTypedValue(element, value);
        }

        public static void setOrCreateRecordValue(XmlElement record, string name, object value)
        {
            // setRecordValue already creates a missing field, so both calls behave the same.
            setRecordValue(record, name, value);
        }

        public static string ReadAndFixYdernrFieldValue(XmlElement record, string name, string defaultValue)
        {
            // defaultValue is normalized too, but it is only written back when the field exists; a
            // missing field is never created here.
            return Fix(record, name, NormalizeYdernr(FieldValue(record, name, defaultValue)));
        }

        public static string ReadAndFixTrimmedFieldValue(XmlElement record, string name, string defaultValue)
        {
            // The result is trimmed, so defaultValue must not be null when the field may be
            // missing.
            return Fix(record, name, FieldValue(record, name, defaultValue).Trim());
        }

        private static string Fix(XmlElement record, string name, string value)
        {
            // The value is written back as a StringValue, and any other value element is replaced.
            // Example: an IntValue 12345 read through ReadAndFixYdernrFieldValue becomes
            // StringValue "012345".
            if (Element(record, "DataElements/DataElement", name) != null)
                setRecordValue(record, name, value);
            return value;
        }

        public static bool HasWhereElements(XmlElement record)
        {
            // An empty WhereElements container counts as having none.
            return record.SelectSingleNode("WhereElements/WhereElement") != null;
        }

        public static XmlElement GetOrCreateWhereElements(XmlElement record)
        {
            return GetOrCreate(record, "WhereElements");
        }

        public static void AddWhereValue(XmlElement record, string name, object value, bool like)
        {
            // Always appends, so two calls with the same name give two conditions; like chooses
            // the operator "like", otherwise "=".
            XmlElement where = NewElement(GetOrCreateWhereElements(record), "WhereElement", name);
            SetTypedValue(where, value);
            where.SetValue("Operator", like ? "like" : "=");
        }

        public static void SetOrCreateWhereValue(XmlElement record, string name, object value, string op = "=")
        {
            // Replaces the value and operator of the first matching WhereElement, or appends one;
            // op is stored as given.
            XmlElement where = Element(record, "WhereElements/WhereElement", name)
                ?? NewElement(GetOrCreateWhereElements(record), "WhereElement", name);
            SetTypedValue(where, value);
            where.SetValue("Operator", op);
        }

        /// <summary>Moves the field to the where part (matched with =); null when the record has no such field.</summary>
        public static XmlElement MoveDataElementToWhereElements(XmlElement record, string name)
        {
            XmlElement element = Element(record, "DataElements/DataElement", name);
            if (element == null)
                return null;
            // Only the first matching DataElement moves, and it leaves the data part. A field with
            // no value element becomes a condition with no value.
            element.ParentNode.RemoveChild(element);
            XmlElement where = (XmlElement)GetOrCreateWhereElements(record).AppendChild(record.OwnerDocument.CreateElement("WhereElement"));
            // ToList snapshots the children first, because appending a node removes it from its
            // old parent and would change the list while it is being walked.
            foreach (XmlNode child in element.ChildNodes.Cast<XmlNode>().ToList())
                where.AppendChild(child);
            where.SetValue("Operator", "=");
            return where;
        }

        public static void MoveAllWhereElementsToDataElements(XmlElement record)
        {
            // Snapshot taken because each WhereElement is removed inside the loop. The Operator is
            // dropped, and the emptied WhereElements container stays in the record.
            foreach (XmlElement where in record.SelectNodes("WhereElements/WhereElement").Cast<XmlElement>().ToList())
            {
                string name = XmlUtil.Value(where, "FieldName", "");
                where.ParentNode.RemoveChild(where);
                XmlElement old = Element(record, "DataElements/DataElement", name);
                // Only the first existing DataElement of that name is replaced. Example: a where
                // S_Id with IntValue 7 becomes DataElement S_Id with IntValue 7.
                old?.ParentNode.RemoveChild(old);
                XmlElement data = NewElement(GetOrCreate(record, "DataElements"), "DataElement", name);
                // Only value elements move; the where's FieldName stays behind, since NewElement
                // has already written the name.
                foreach (XmlNode value in where.ChildNodes.Cast<XmlNode>().Where(n => n.Name.EndsWith("Value")).ToList())
                    data.AppendChild(value);
            }
        }

        private static XmlElement Element(XmlNode record, string path, string name)
        {
            // The stored FieldName is trimmed but name is not, so " Cpr" finds nothing; the first
            // match in document order wins, and the result is null when nothing matches.
            return record.SelectNodes(path).Cast<XmlElement>()
                .FirstOrDefault(e => string.Equals(XmlUtil.Value(e, "FieldName", "").Trim(), name, StringComparison.OrdinalIgnoreCase));
        }

        private static T ElementValue<T>(XmlElement element, T defaultValue)
        {
            // A null element or one without a value element yields defaultValue. Exceptions other
            // than FormatException from the conversion reach the caller.
            XmlNode value = element?.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.Name.EndsWith("Value"));
            if (value == null)
                return defaultValue;
            try
            {
                return (T)XmlUtil.FromText(value.InnerText, typeof(T));
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        private static XmlElement GetOrCreate(XmlElement parent, string name)
        {
            // parent[name] is the first direct child element of that name, so an existing
            // container is reused and at most one is created.
            return parent[name] ?? (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }

        private static XmlElement NewElement(XmlElement parent, string elementName, string fieldName)
        {
            // Always appends a new element, even when a sibling with the same FieldName exists.
            XmlElement element = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(elementName));
            element.SetValue("FieldName", fieldName);
            return element;
        }

        /// <summary>The name of the value element for a value of this type.</summary>
        public static string ValueElementName(object value)
        {
            // Dispatch is on the runtime type. Example: a long 5 gives IntValue and 1.5m gives
            // DoubleValue; null, char, uint, enums and strings fall to StringValue.
            switch (value)
            {
                case int _: case long _: case short _: case byte _: return "IntValue";
                case double _: case float _: case decimal _: return "DoubleValue";
                case bool _: return "BoolValue";
                case DateTime _: return "DateTimeValue";
                default: return "StringValue";
            }
        }

        private static void SetTypedValue(XmlElement element, object value)
        {
            // Every existing value element is removed first, so at most one remains even when the
            // type changes; a null value adds none, which reads as NULL.
            foreach (XmlNode old in element.ChildNodes.Cast<XmlNode>().Where(n => n.Name.EndsWith("Value")).ToList())
                element.RemoveChild(old);
            if (value != null)
                element.SetValue(ValueElementName(value), value);
        }
    }
}
