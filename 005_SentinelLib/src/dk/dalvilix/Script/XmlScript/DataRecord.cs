/*
 * DataRecord turns each DataElement of a record node into a field, typed by the name of its value
 * element. write sends every field back through ComUtil.setRecordValue. DataRecords reads each
 * DataRecord child into one such record.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Sentinel;

namespace dk.dalvilix.Script.XmlScript
{
    /// <summary>
    /// A record in the DataRecord XML that ComUtil describes, for scripts: Read takes the field values from the node,
    /// the indexer reads and changes them, write puts them back into Node.
    /// </summary>
    public class DataRecord
    {
        /// <summary>
        /// Field names ignore case, so "cpr" and "Cpr" are the same field.
        /// </summary>
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);

        public XmlNode Node { get; private set; }

        public object this[string field]
        {
            // An unknown field reads as null, just like a field whose value element is missing.
            get { return fields.TryGetValue(field, out object value) ? value : null; }
            set { fields[field] = value; }
        }

        public void Read(XmlNode node)
        {
            Node = node;
            // Clearing first keeps a reused record from carrying fields from an earlier node.
            fields.Clear();
            foreach (XmlElement element in node.SelectNodes("DataElements/DataElement"))
            {
                // The first child named with a "Value" ending holds the value. For example, the
                // name IntValue makes ValueType give long.
                XmlNode value = element.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.Name.EndsWith("Value"));
                // Names are trimmed, and a repeated FieldName keeps the last value.
                fields[element["FieldName"].InnerText.Trim()] = value == null ? null : dk.dalvilix.Util.XmlUtil.FromText(value.InnerText, ValueType(value.Name));
            }
        }

        public void write()
        {
            // Every field is written, not only the changed ones. Node comes from Read, so Read
            // must be called before write.
            foreach (KeyValuePair<string, object> field in fields)
                ComUtil.setRecordValue((XmlElement)Node, field.Key, field.Value);
        }

        private static System.Type ValueType(string elementName)
        {
            switch (elementName)
            {
                case "IntValue": return typeof(long);
                case "DoubleValue": return typeof(double);
                case "BoolValue": return typeof(bool);
                case "DateTimeValue": return typeof(System.DateTime);
                // Any other element name, StringValue among them, is read as text.
                default: return typeof(string);
            }
        }
    }

    /// <summary>The records of a query result: the DataRecord children of an element.</summary>
    public class DataRecords
    {
        private readonly List<DataRecord> records = new List<DataRecord>();

        public int Count
        {
            get { return records.Count; }
        }

        public void Read(XmlElement element)
        {
            // Clearing lets one DataRecords be reused for another result.
            records.Clear();
            foreach (XmlNode node in element.SelectNodes("DataRecord"))
            {
                DataRecord record = new DataRecord();
                record.Read(node);
                records.Add(record);
            }
        }

        public DataRecord getDataRecord(int index)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
            return records[index];
        }
    }
}
