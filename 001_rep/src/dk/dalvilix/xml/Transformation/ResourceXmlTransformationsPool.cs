using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using dk.dalvilix.Job;

namespace dk.dalvilix.xml.Transformation
{
    /// <summary>
    /// Pool of transformers that load stylesheets through ResourceXmlResolver and keep each compiled
    /// stylesheet for the next call. Each stylesheet gets the parameter "stylesheet": the address it was
    /// loaded from, so one local copy can serve several published addresses.
    /// </summary>
    public class ResourceXmlTransformationsPool : DelegatedResourcePool<IXmlTransformations>
    {
        public static ResourceXmlTransformationsPool Instance { get; } = new ResourceXmlTransformationsPool();

        private ResourceXmlTransformationsPool()
            : base(() => new ResourceXmlTransformations(), null, Environment.ProcessorCount)
        {
        }

        private class ResourceXmlTransformations : IXmlTransformations
        {
            private readonly Dictionary<Uri, XslCompiledTransform> compiled = new Dictionary<Uri, XslCompiledTransform>();

            public XDocument Transform(XDocument source, Uri stylesheetUri)
            {
                if (!compiled.TryGetValue(stylesheetUri, out XslCompiledTransform xslt))
                {
                    xslt = new XslCompiledTransform();
                    xslt.Load(stylesheetUri.AbsoluteUri, XsltSettings.Default, new ResourceXmlResolver());
                    compiled[stylesheetUri] = xslt;
                }
                XsltArgumentList args = new XsltArgumentList();
                args.AddParam("stylesheet", "", stylesheetUri.AbsoluteUri);

                XDocument result = new XDocument();
                using (XmlReader r = source.CreateReader())
                using (XmlWriter w = result.CreateWriter())
                {
                    xslt.Transform(r, args, w);
                }
                return result.Root == null ? null : result;
            }
        }
    }
}
