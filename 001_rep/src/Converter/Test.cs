/*
 * Exercise routines that take embedded EDIFACT and XML test data from the executing assembly and
 * run it through AstEdifact parsing, XML11 conversion, visitors, XSLT and schema compilation.
 * TestAll runs them in a fixed sequence. Each routine passes by returning without an exception,
 * because results are discarded and nothing is asserted. The only shared state is the set of
 * constant manifest resource names. Each routine creates its own errors variable, starts it at
 * null and passes it by ref through its parse calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;

using dk.dalvilix.Job;
using dk.dalvilix.xml;
using dk.dalvilix.xmlediconverter.Error;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;
using dk.dalvilix.xmlediconverter.EdiParser;
using dk.dalvilix.Xml.Schema;
using dk.dalvilix.xml.Transformation;
using dk.dalvilix.xmlediconverter.DOMEdi;

namespace Converter
{
    public class Test
    {
        /// <summary>
        /// Manifest resource names. GetManifestResourceStream returns null for a name that matches
        /// no embedded resource, and the routines that wrap the stream in a StreamReader or
        /// XmlReader then throw.
        /// </summary>
        private const string testedi1 = "Converter.Resources.Test.Edifact.ambver33.edi";
        private const string testedi2 = "Converter.Resources.Test.Edifact.sygehushenvver30.edi";
        private const string testedi3 = "Converter.Resources.Test.Edifact.test1RPT01.edi";
        private const string testxml11fejl = "Converter.Resources.Test.Xml11.Test1_XRPT01_midlertidigt_svar_11_Fejl.xml";
        private const string testxml = "Converter.Resources.Test.Xml.Test1_XRPT01_midlertidigt_svar.xml";
        private const string testxmlfejl = "Converter.Resources.Test.Xml.Test1_XRPT01_midlertidigt_svar_FEJL.xml";

        /// <summary>
        /// The XML-to-EDI path runs first and schema compilation runs last. Nothing is caught, so a
        /// failure in one routine stops all the routines after it.
        /// </summary>
        public void TestAll()
        {
            this.TestXml2Edi();

            TestReadEdifact();
            TestReadXml11();
            TestReadXml11Fejl();
            TestConvertEdifact();

            TestLoadSchemas();
        }

        private void TestXml2Edi()
        {
            // The pooled transformation and validation resources are fetched before the stream is
            // opened. The using statements dispose all three in reverse order once the conversion
            // returns.
            using (PooledResource<IXmlTransformations, ThreadSafeBool> xmltransform = ResourceXmlTransformationsPool.Instance.Get())
            using (PooledResource<IXmlValidations, ThreadSafeBool> xmlvalidation = ResourceXmlValidationsPool.Instance.Get())
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(testxmlfejl))
            {
                // Starts as null. FromEmessage receives it by ref, so any errors object the call
                // assigns is visible here afterwards.
                PosErrors errors = null;
                AstEdifact testedi = AstEdifact.FromEmessage(s, ref errors, xmltransform.Resource, null, xmlvalidation.Resource);
                // The string is discarded. The call only forces the tree to be rendered, so that
                // failures during rendering surface in the test.
                testedi.ToString();
            }
        }

        /// <summary>
        /// Test LINQ Join metoden.
        /// </summary>
        private void TestLinqJoin()
        {
            int max = 10000;
            List<KeyValuePair<String, String>> cs23 = new List<KeyValuePair<string, string>>(max);
            List<KeyValuePair<String, String>> cs23l = new List<KeyValuePair<string, string>>(max);
            // For i = 5 this adds ("5","10") to cs23 and ("101","20") to cs23l. The key of each
            // cs23l entry is therefore the cs23 value from the same iteration with "1" appended,
            // and each list holds 9999 pairs.
            for (int i = 1; i < max; i++)
            {
                cs23.Add(new KeyValuePair<String, String>(i.ToString(), (i * 2).ToString()));
                cs23l.Add(new KeyValuePair<String, String>((i * 2).ToString() + (1).ToString(), (i * 4).ToString()));
            }

            var qs2 = from e in cs23
                          select e.Key;

            foreach (string key in qs2)
            {
            }

            // The join key appends "1" to e1.Value, so each cs23 entry matches only the cs23l
            // entry built in the same iteration, and q ends at 9999.
            var qs3 = from e1 in cs23
                      join e2 in cs23l on e1.Value + (1).ToString() equals e2.Key
                      select new { n1 = e1.Key, n2 = e2.Value, s = e2.Key };

            int q = 0;
            foreach (var a in qs3)
            {
                q++;
            }

            object[] parms = new object[] { 1, "Hej", 5, 123f };
            Func<int, int> f = x => x + x;

            var qs6 = cs23.Join(cs23l
                               , e1 => e1.Value + (1).ToString() //SQL: Table1.Field1=Table2.Field1 
                               , e2 => e2.Key  //SQL: Table1.Field1=Table2.Field1 
                               , (e1, e2) => new { e1, e2 }  //select Table1.* 
                               );

            // This finds the same matches as qs3, but by filtering the full 9999 × 9999 cross
            // product, so it makes far more comparisons. p2 also ends at 9999.
            var qs7 = cs23.SelectMany(
                    e1 => cs23l,
                    (e1, e2) => new { e1, e2 })
                .Where(b => b.e1.Value + (1).ToString() == b.e2.Key)
                .Select(b => new { n1 = b.e1.Key, n2 = b.e2.Value });

            int p2 = 0;
            foreach (var a in qs7)
            {
                p2++;
            }
        }

        public void TestReadEdifact()
        {
            PosErrors errors = null;
            // ISO-8859-1 maps each byte to one char. The parse result is discarded, so only an
            // exception counts as failure.
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(Test.testedi1))
                AstEdifact.Parse(new StreamReader(s, System.Text.Encoding.GetEncoding("ISO-8859-1")), ref errors);

        }

        public void TestReadXml11()
        {
            AstEdifact testedi = null;
            PosErrors errors = null;

            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(Test.testedi1))
                testedi = AstEdifact.Parse(new StreamReader(s, System.Text.Encoding.GetEncoding("ISO-8859-1")), ref errors);
            // The AST is converted to an XML11 document, which is then parsed again from memory
            // and from a temp file. Both use the XmlReader overload of Parse, and the same errors
            // variable is passed to all three parses.
            XDocument document = testedi.ToXml11();

            using (XmlReader r = document.CreateReader())
                testedi = AstEdifact.Parse(r, ref errors);

            // Writes to a file in the temp folder, so this routine needs write access there.
            using (XmlWriter w = XmlWriter.Create(Path.Combine(Path.GetTempPath(), "sletmig.xml")))
                document.WriteTo(w);

            // Reads back the file written just above. That writer's using block has already closed
            // it, so the file content is complete.
            using (XmlReader r = XmlReader.Create(Path.Combine(Path.GetTempPath(), "sletmig.xml")))
                testedi = AstEdifact.Parse(r, ref errors);

        }

        private void TestReadXml11Fejl()
        {
            AstEdifact testedi = null;
            PosErrors errors = null;
            // The error resource is parsed through the XmlReader overload straight from the
            // manifest stream.
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(Converter.Test.testxml11fejl))
            using (XmlReader r = XmlReader.Create(s))
                testedi = AstEdifact.Parse(r, ref errors);

            // The visitor adds its errors to the list returned by the parse above.
            AstXFTX2FTXVisitor xftx2ftx = new AstXFTX2FTXVisitor(ref errors);
            // Runs with a null data argument.
            testedi.accept(xftx2ftx, null);

            testedi.ToString();

        }

        public void TestLoadSchemas()
        {
            // Create a schema set and add em
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.XmlResolver = new ResourceXmlResolver();
            // A null target namespace makes Add take the namespace from the schema's own
            // targetNamespace.
            schemaSet.Add(null, "res://Converter/Resources/XmlEdiConverter/Schemas/2004/06/01/Emessage.xsd");

            // Compile the schema
            schemaSet.Compile();
        }

        public void TestConvertEdifact()
        {
            AstEdifact testedi = null;
            PosErrors errors = null;
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(Converter.Test.testedi1))
                testedi = AstEdifact.Parse(new StreamReader(s, System.Text.Encoding.GetEncoding("ISO-8859-1")), ref errors);

            // Lav xml11 med AST Visitor
            XDocument xml11 = new XDocument();
            // Disposing the writer at the end of this block commits what the visitor wrote into
            // xml11. Reading xml11 before that point would miss content.
            using (XmlWriter w = xml11.CreateWriter())
            {
                AstToXml11Visitor visi = new AstToXml11Visitor(w);
                testedi.accept(visi, null);
            }


            // Null settings mean the default XsltSettings apply. The resolver fetches the
            // stylesheet and anything it imports or includes.
            XslCompiledTransform fil2emessage = new XslCompiledTransform();
            fil2emessage.Load(@"http://rep.oio.dk/lorbetec.dk/xml/xslts/2004/06/01/edi2xml/xml11_2_emessage.xslt",
                    null,
                    new ResourceXmlResolver());

            XDocument transformedDoc = new XDocument();

            // Reads xml11 and writes the result into transformedDoc, which is then left
            // uninspected.
            using (XmlWriter wt = transformedDoc.CreateWriter())
            using (XmlReader r = xml11.CreateReader())
                fil2emessage.Transform(r, wt);
        }
    }
}
