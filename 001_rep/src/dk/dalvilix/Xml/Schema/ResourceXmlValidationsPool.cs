using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Schema;
using dk.dalvilix.Job;
using dk.dalvilix.xml;
using dk.dalvilix.xmlediconverter.DOMEdi;

namespace dk.dalvilix.Xml.Schema
{
    /// <summary>
    /// Pool of validators. A document is validated against the schema that GetSchemaUri names for its root
    /// namespace, loaded through ResourceXmlResolver. The local Emessage.xsd has no target namespace, so it is
    /// included into a schema with the document's namespace (chameleon include); the compiled schemas are kept
    /// per namespace.
    /// </summary>
    public class ResourceXmlValidationsPool : DelegatedResourcePool<IXmlValidations>
    {
        public static ResourceXmlValidationsPool Instance { get; } = new ResourceXmlValidationsPool();

        private ResourceXmlValidationsPool()
            : base(() => new ResourceXmlValidations(), null, Environment.ProcessorCount)
        {
        }

        private class ResourceXmlValidations : IXmlValidations
        {
            private readonly Dictionary<string, XmlSchemaSet> compiled = new Dictionary<string, XmlSchemaSet>();

            public bool validate(XDocument doc, ValidationEventHandler handler)
            {
                string ns = doc.Root.Name.NamespaceName;
                if (!compiled.TryGetValue(ns, out XmlSchemaSet schemas))
                {
                    XmlSchema schema = new XmlSchema { TargetNamespace = ns };
                    schema.Includes.Add(new XmlSchemaInclude { SchemaLocation = DOMEdiQuickProperties.getInstance().GetSchemaUri(ns).AbsoluteUri });
                    schemas = new XmlSchemaSet { XmlResolver = new ResourceXmlResolver() };
                    schemas.Add(schema);
                    schemas.Compile();
                    compiled[ns] = schemas;
                }
                bool valid = true;
                doc.Validate(schemas, (o, e) =>
                {
                    valid &= e.Severity != XmlSeverityType.Error;
                    handler(o, e);
                });
                return valid;
            }
        }
    }
}
