/*
 * Reads table definitions from an XML file. Load opens the document and passes each Table child of
 * its root element to Read. Read builds every table in one order: four standard columns first
 * (S_Id as identity key, DB_Id, Opdateret, and Slettet as a non-null bit defaulting to 0), then
 * the declared Column elements in document order, then the Row elements kept as raw XmlElements.
 * Keys and GetColumn answer from the resulting Columns list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Sentinel.Database
{
    /// <summary>A table of FasteTabeller.xml (format at the top of that file), standard columns included.</summary>
    public class TableDefinition
    {
        public class Column
        {
            public string Name, Type, Default;
            public bool Key;
        }

        public string Name { get; private set; }
        public bool Reduced { get; private set; }
        public List<Column> Columns { get; } = new List<Column>();
        public List<XmlElement> Rows { get; } = new List<XmlElement>();

        public List<string> Keys
        {
            get
            {
                // Falls back to S_Id when no column is flagged, so a table without Key attributes
                // gets { "S_Id" }; each call builds a new list.
                List<string> keys = Columns.Where(c => c.Key).Select(c => c.Name).ToList();
                return keys.Count > 0 ? keys : new List<string> { "S_Id" };
            }
        }

        public Column GetColumn(string name)
        {
            // The match ignores case and the first match wins, so "slettet" finds the standard
            // Slettet column; it returns null when nothing matches.
            return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static List<TableDefinition> Load(string fasteTabellerXmlPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fasteTabellerXmlPath);
            List<TableDefinition> tables = new List<TableDefinition>();
            foreach (XmlElement t in doc.DocumentElement.SelectNodes("Table"))
                tables.Add(Read(t));
            return tables;
        }

        /// <summary>A table written as FasteTabeller.xml writes one (a project's answer table is written so too).</summary>
        public static TableDefinition Read(XmlElement t)
        {
            // Only the exact text "true" sets Reduced (and Key below), so "True" or "1" leaves
            // them false.
            TableDefinition table = new TableDefinition { Name = t.GetAttribute("Name"), Reduced = t.GetAttribute("Reduced") == "true" };
            table.Columns.Add(new Column { Name = "S_Id", Type = "int IDENTITY(1,1) PRIMARY KEY" });
            table.Columns.Add(new Column { Name = "DB_Id", Type = "nvarchar(50)" });
            table.Columns.Add(new Column { Name = "Opdateret", Type = "datetime" });
            table.Columns.Add(new Column { Name = "Slettet", Type = "bit NOT NULL", Default = "0" });
            foreach (XmlElement c in t.SelectNodes("Column"))
            {
                // A missing Default attribute gives null, while Default="" gives an empty string.
                table.Columns.Add(new Column { Name = c.GetAttribute("Name"), Type = c.GetAttribute("Type"), Key = c.GetAttribute("Key") == "true", Default = c.HasAttribute("Default") ? c.GetAttribute("Default") : null });
            }
            table.Rows.AddRange(t.SelectNodes("Row").Cast<XmlElement>());
            return table;
        }
    }
}
