using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using dk.dalvilix.Job;
using dk.dalvilix.xml.Transformation;
using dk.dalvilix.Xml.Schema;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.EdiAst.Parser;
using dk.dalvilix.xmlediconverter.Error;

namespace Sentinel.Tests.Converter
{
    /// <summary>Samples and short hands shared by the converter tests.</summary>
    static class Edi
    {
        public const string Una = "UNA:+.? '";
        public const string Unb = "UNB+UNOC:3+5790000123456:14+5790000654321:14+100126:1200+17'";
        public const string Unz = "UNZ+1+17'";

        /// <summary>Segment lines as AstToEdiVisitor writes them: each followed by a line break.</summary>
        public static string Lines(params string[] lines) => string.Concat(lines.Select(l => l + Environment.NewLine));

        public static readonly string TwoLetters = Lines(Una, Unb,
            "UNH+1+MEDDIS:D:96A:UN:D0633L'", "BGM+DIS+1234+9'", "S01+01+XX'", "NAD+SLA+123456:87++Lægehuset'", "UNT+5+1'",
            "UNH+2+MEDRPT:D:96A:UN:R0130K'", "BGM+LRP+1'", "FTX+AAI+++Svar 1?+1'", "UNT+4+2'",
            "UNZ+2+17'");

        /// <summary>An interchange of one letter of the given type and version.</summary>
        public static string Letter(string type, string version, params string[] body) =>
            Lines(new[] { Una, Unb, $"UNH+1+{type}:D:96A:UN:{version}'" }.Concat(body).Concat(new[] { $"UNT+{body.Length + 2}+1'", Unz }).ToArray());

        public static AstEdifact Parse(string text, out PosErrors errors, AstEdifactParserOptions options = null)
        {
            errors = null;
            return AstEdifact.Parse(new StringReader(text), ref errors, options);
        }

        /// <summary>The errors one to a line; "" when there are none.</summary>
        public static string Text(PosErrors errors) => errors?.ToString() ?? "";

        /// <summary>XML11 of one MEDRPT letter with the given BrevIndhold content.</summary>
        public static XDocument Xml11(string brevIndhold) => XDocument.Parse(
            "<Edifact><UNB><Elm><SubElm>UNOC</SubElm></Elm><Elm><SubElm>1</SubElm></Elm><Elm><SubElm>2</SubElm></Elm><Elm><SubElm>1</SubElm></Elm><Elm><SubElm>9</SubElm></Elm></UNB>" +
            "<Brev><UNH><Elm><SubElm>1</SubElm></Elm><Elm><SubElm>MEDRPT</SubElm><SubElm>D</SubElm><SubElm>96A</SubElm><SubElm>UN</SubElm><SubElm>R0130K</SubElm></Elm></UNH>" +
            "<BrevIndhold>" + brevIndhold + "</BrevIndhold><UNT><Elm><SubElm>0</SubElm></Elm><Elm><SubElm>1</SubElm></Elm></UNT></Brev>" +
            "<UNZ><Elm><SubElm>1</SubElm></Elm><Elm><SubElm>9</SubElm></Elm></UNZ></Edifact>");

        /// <summary>XML11 of a segment whose elements each hold one SubElm with the given content.</summary>
        public static string Seg(string name, params string[] elms) =>
            $"<{name}>" + string.Concat(elms.Select(e => $"<Elm><SubElm>{e}</SubElm></Elm>")) + $"</{name}>";

        /// <summary>Runs f with a transformer and a validator from the library's pools.</summary>
        public static T Pooled<T>(Func<IXmlTransformations, IXmlValidations, T> f)
        {
            using (PooledResource<IXmlTransformations, ThreadSafeBool> t = ResourceXmlTransformationsPool.Instance.Get())
            using (PooledResource<IXmlValidations, ThreadSafeBool> v = ResourceXmlValidationsPool.Instance.Get())
            {
                return f(t.Resource, v.Resource);
            }
        }
    }
}
