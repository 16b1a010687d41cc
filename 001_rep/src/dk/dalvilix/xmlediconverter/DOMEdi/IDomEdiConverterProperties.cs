/*
 * Maps an EDI type and version to a namespace string, and a namespace to related schema and
 * transformation URIs.
 */
using System;

namespace dk.dalvilix.xmlediconverter.DOMEdi
{
    public interface IDomEdiConverterProperties
    {
        string GetRelatedNamespace(String editype, String ediversion);

        Uri GetSchemaUri(string ns);

        Uri GetXml112EmessageUri(string ns);

        Uri GetEmessage2Xml11Uri(string ns);

        Uri GetViewEmessageUri(string ns);

        Uri GetShowEmessageUri(string ns);
    }
}
