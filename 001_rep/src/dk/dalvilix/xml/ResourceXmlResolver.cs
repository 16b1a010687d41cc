using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml;

namespace dk.dalvilix.xml
{
    /// <summary>
    /// Serves res://&lt;assembly&gt;/&lt;path&gt; from the embedded resource "&lt;assembly&gt;.&lt;path with / as .&gt;" of
    /// the loaded assembly of that name; the host is matched without regard to case, since Uri lowers it.
    /// The schemas and stylesheets published on http://rep.oio.dk/ are served from the local copies in
    /// Converter, chosen by file name alone, so one copy serves every date. Nothing is fetched from the network.
    /// </summary>
    public class ResourceXmlResolver : XmlResolver
    {
        private const string LocalSchemas = "res://Converter/Resources/XmlEdiConverter/Schemas/2004/06/01/";
        private const string LocalXslts = "res://Converter/Resources/XmlEdiConverter/Xslts/";

        public override ICredentials Credentials
        {
            set { }
        }

        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            Uri uri = absoluteUri;
            if ("rep.oio.dk".Equals(uri.Host, StringComparison.OrdinalIgnoreCase))
            {
                string file = uri.Segments.Last();
                uri = new Uri((file.EndsWith(".xsd") ? LocalSchemas : LocalXslts) + file);
            }
            Assembly assembly = "res".Equals(uri.Scheme)
                ? AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name.Equals(uri.Host, StringComparison.OrdinalIgnoreCase))
                : null;
            Stream s = assembly?.GetManifestResourceStream(assembly.GetName().Name + Uri.UnescapeDataString(uri.AbsolutePath).Replace('/', '.'));
            if (s == null)
            {
                throw new FileNotFoundException("Kan ikke finde ressourcen " + absoluteUri);
            }
            return s;
        }
    }
}
