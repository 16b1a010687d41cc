/*
 * Exercises each task of the converter library once on small EDIFACT samples built by the Edi
 * helpers. The tasks are parsing an interchange into an AstEdifact tree, the event order of the
 * streaming SEdiParser, round trips through the XML11 and Emessage forms, writing with default
 * separators, rewriting the tree, and the utility lookups. Most tests parse text with Edi.Parse
 * and compare the tree's ToString output with the input, so a round trip passes only when the
 * EDIFACT text comes back character for character. Schema-backed conversions borrow a transformer
 * and a validator from the library's pools through Edi.Pooled. The last test builds the generated
 * message classes by reflection and serializes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using dk.dalvilix.xmlediconverter.DOM;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.EdiAst.Parser;
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;
using dk.dalvilix.xmlediconverter.EdiParser;
using dk.dalvilix.xmlediconverter.Error;
using dk.dalvilix.xmlediparser.Edi;
using rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28;
using Xunit;

namespace Sentinel.Tests.Converter
{
    /// <summary>One test per task of the converter library.</summary>
    public class ConverterJobsTests
    {
        [Fact]
        public void Parse_reads_the_letters_of_an_interchange()
        {
            // TwoLetters holds a MEDDIS letter and then a MEDRPT letter, so index 1 here picks the
            // second letter and the letter lookups count from zero. The envelope number 17 is the
            // last element of UNB.
            AstEdifact ast = Edi.Parse(Edi.TwoLetters, out PosErrors errors);

            Assert.Null(errors);
            Assert.Equal(2, ast.Breve.Count);
            Assert.Equal("MEDRPT", ast.getBrevType(1, false).Value);
            Assert.Equal("R0130K", ast.getBrevVersion(1, false).Value);
            Assert.Equal("17", ast.getKuvertNr().Value);
        }

        /// <summary>
        /// Records every callback as one string in arrival order, so the whole event stream can be
        /// compared with a single expected string. Binary data is written as base64 to keep that
        /// string printable.
        /// </summary>
        private class Recorder : ISEDIParserHandler
        {
            public readonly List<string> Events = new List<string>();
            public void startEDI() => Events.Add("startEDI");
            public void endEDI() => Events.Add("endEDI");
            public void una(string reservedchars) => Events.Add($"una({reservedchars})");
            public void startSegment(string type) => Events.Add($"startSegment({type})");
            public void endSegment(string type) => Events.Add($"endSegment({type})");
            public void startElement() => Events.Add("startElement");
            public void endElement() => Events.Add("endElement");
            public void subElement(string text) => Events.Add($"subElement({text})");
            public void skippedChars(string chars) => Events.Add($"skippedChars({chars})");
            public void binaryElement(byte[] bin) => Events.Add($"binaryElement({Convert.ToBase64String(bin)})");
            public void error(PosError error) => Events.Add($"error({error})");
        }

        [Fact]
        public void SEdiParser_calls_the_handler_in_order()
        {
            Recorder handler = new Recorder();

            // The UNA header sets ':' as component separator, '+' as element separator, '.' as
            // decimal mark, '?' as release character, ' ' as reserved and the apostrophe as
            // terminator. Because '?+' is released, b+c arrives as one sub-element of UNB's only
            // element. The space after UNB's terminator comes back as skippedChars, and the four
            // raw bytes after UNO's terminator come back as one binaryElement.
            Assert.True(new SEdiParser(handler, new SEdiParserOptions()).parse(new StringReader("UNA:+.? 'UNB+a:b?+c' UNO+1+2+3+4'\u0001\u0002\u0003\u0004UNZ+1'")));
            Assert.Equal("startEDI una(:+.? ') startSegment(UNB) startElement subElement(a) subElement(b+c) endElement endSegment(UNB) skippedChars( ) "
                + "startSegment(UNO) startElement subElement(1) endElement startElement subElement(2) endElement startElement subElement(3) endElement "
                + "startElement subElement(4) endElement endSegment(UNO) binaryElement(AQIDBA==) "
                + "startSegment(UNZ) startElement subElement(1) endElement endSegment(UNZ) endEDI", string.Join(" ", handler.Events));
        }

        [Fact]
        public void Xml11_and_back_keeps_every_segment()
        {
            // TwoLetters has correct counts, so the default options parse it without errors.
            AstEdifact ast = Edi.Parse(Edi.TwoLetters, out _);
            XDocument xml11 = ast.ToXml11();
            XDocument written = new XDocument();
            using (XmlWriter w = written.CreateWriter())
            {
                // Disposing the writer flushes what the visitor wrote into written before the
                // comparison. ToXml11 and the visitor are two paths to XML11 and must produce
                // identical documents.
                ast.accept(new AstToXml11Visitor(w), null);
            }
            // Starts as null because AstEdifact.Parse adds to the list by ref.
            PosErrors errors = null;

            Assert.Equal(xml11.ToString(), written.ToString());
            // XPath counts from one, so Brev[1] is the MEDDIS letter. Elm[4] is the fourth element
            // of NAD+SLA+123456:87++Lægehuset: the third element is empty, and the non-ASCII name
            // must survive.
            Assert.Equal("Lægehuset", xml11.XPathSelectElement("/Edifact/Brev[1]/BrevIndhold/S01/NAD/Elm[4]/SubElm").Value);
            // A group keeps all its own elements (S01+01+XX), not only the first.
            Assert.Equal(Edi.TwoLetters, AstEdifact.Parse(xml11.CreateReader(), ref errors).ToString());
            Assert.Null(errors);
        }

        [Fact]
        public void ToString_writes_default_separators_and_escapes()
        {
            // The UNA sets '|', '*', ',', '#' and '"' as component separator, element separator,
            // decimal mark, release character and terminator. The FTX data therefore reads
            // a+b*c:d'e?" and must be re-escaped for the default separators. In the output, '+',
            // ':', the apostrophe and '?' get a '?' in front, while '*' and '"' are now plain
            // data.
            AstEdifact ast = Edi.Parse(Edi.Lines("UNA|*,# \"", "UNB*UNOC|3*1*2*100126*9\"", "UNH*1*MEDRPT|D|96A|UN|R0130K\"",
                "FTX*AAI***a+b#*c:d'e?#\"\"", "UNT*3*1\"", "UNZ*1*9\""), out PosErrors errors);
            StringWriter w = new StringWriter();
            ast.accept(new AstToEdiVisitor(w), null);

            Assert.Null(errors);
            Assert.Equal(Edi.Lines(Edi.Una, "UNB+UNOC:3+1+2+100126+9'", "UNH+1+MEDRPT:D:96A:UN:R0130K'",
                "FTX+AAI+++a?+b*c?:d?'e??\"'", "UNT+3+1'", "UNZ+1+9'"), ast.ToString());
            // The AstToEdiVisitor must write exactly what ToString writes.
            Assert.Equal(ast.ToString(), w.ToString());
        }

        [Fact]
        public void Fix_and_XFTX2FTX_rewrite_the_tree()
        {
            // The count checks are switched off because UNT+9 and UNZ+5 are wrong on purpose.
            // FixUnzUntAndEmpty recounts them to 3 segments (UNH, BGM, UNT) and 1 letter, and
            // strips BGM's trailing empty components.
            AstEdifact ast = Edi.Parse(Edi.Lines(Edi.Una, Edi.Unb, "UNH+1+MEDRPT:D:96A:UN:R0130K'", "BGM+LRP+1::+:'", "UNT+9+1'", "UNZ+5+17'"),
                out _, new AstEdifactParserOptions { IgnoreUNTCountErrors = true, IgnoreUNZCountErrors = true });
            PosErrors errors = null;
            // The fourth element of the XFTX holds text with inline Bold markup. XFTX2FTX gives
            // one FTX per formatting run: P00 for "Svar " with its trailing space kept, and PF0
            // for the bold "fed". UNT then counts 4.
            AstEdifact xftx = AstEdifact.Parse(Edi.Xml11(Edi.Seg("XFTX", "AAI", "1", "", "Svar <Bold>fed</Bold>")), ref errors);

            Assert.Equal(Edi.Lines(Edi.Una, Edi.Unb, "UNH+1+MEDRPT:D:96A:UN:R0130K'", "BGM+LRP+1'", "UNT+3+1'", "UNZ+1+17'"), ast.FixUnzUntAndEmpty().ToString());
            Assert.Contains(Edi.Lines("FTX+AAI+P00++Svar '", "FTX+AAI+PF0++fed'", "UNT+4+1'"), xftx.XFTX2FTX(ref errors).FixUnzUntAndEmpty().ToString());
            Assert.Null(errors);
        }

        /// <summary>
        /// Each row pairs a letter type and version with the Emessage namespace the converter
        /// chooses for it. The namespace is the row's path after the common URI prefix.
        /// </summary>
        [Theory]
        [InlineData("MEDPRE", "LMS015", "lorbetec.dk/xml/schemas/2004/06/01/")]
        [InlineData("MEDXXX", "X0000X", "sundcom.dk/lorbetec.dk/xml/schemas/2005/08/07/")]
        [InlineData("MEDREQ", "Q0131K", "sundcom.dk/lorbetec.dk/xml/schemas/2006/07/01/")]
        [InlineData("MEDREF", "H1230R", "sundcom.dk/lorbetec.dk/xml/schemas/2007/02/01/")]
        [InlineData("MEDDIS", "D1034L", "lorbetec.dk/xml/schemas/2008/09/17/")]
        [InlineData("MEDDIS", "D9034L", "lorbetec.dk/xml/schemas/2009/08/01/")]
        [InlineData("MEDRUC", "U1131U", "lorbetec.dk/xml/schemas/2010/07/01/")]
        [InlineData("MEDDIS", "D3234L", "lorbetec.dk/xml/schemas/2011/02/17/")]
        [InlineData("MEDBIN", "B0131X", "lorbetec.dk/xml/schemas/2012/03/28/")]
        public void Emessage_html_and_back_for_every_namespace(string type, string version, string ns)
        {
            string edi = Edi.Letter(type, version, "BGM+X+1'", "FTX+AAI+++Tekst'");
            AstEdifact ast = Edi.Parse(edi, out PosErrors errors);

            // One pooled transformer and validator serve all four conversions. Every call adds to
            // the same errors list, so any report from any step fails the final check.
            Edi.Pooled((t, v) =>
            {
                XDocument emessage = ast.ToEMessage(ref errors, t, null, v);
                Assert.Equal("http://rep.oio.dk/" + ns, emessage.Root.Name.NamespaceName);
                // The view transform puts the letter type in the page heading. In the show
                // transform's table, the fourth row's header cell must be FTX.
                Assert.Equal(type, ast.ToViewEmessage(ref errors, t, null, v).XPathSelectElement("/html/body/h1").Value);
                Assert.Equal("FTX", ast.ToShowEmessage(ref errors, t, null, v).XPathSelectElement("//tr[4]/th").Value);
                // Converting the Emessage back must reproduce the input text exactly.
                Assert.Equal(edi, AstEdifact.FromEmessage(emessage.CreateReader(), ref errors, t, null, v).ToString());
                return 0;
            });
            // Edi.Text turns a null list into "", so this asserts that no step reported anything.
            Assert.Equal("", Edi.Text(errors));
        }

        [Fact]
        public void Lookups_and_helpers()
        {
            // DOMEdiQuickProperties: in MEDRPT a GIS in S16 opens the hidden group S18, and S20 goes inside S18.
            string edi = Edi.Letter("MEDRPT", "R0130K", "S16+1'", "GIS+N'", "S20+2'");
            XDocument xml11 = Edi.Parse(edi, out PosErrors errors).ToXml11();

            // The hidden group appears in XML11 with hidden="True".
            Assert.Equal("True", DOMUtils.xpathvalue(xml11, "/Edifact/Brev/BrevIndhold/S18/@hidden"));
            Assert.Equal(2, DOMUtils.xpathint(xml11, "//S18/S20/Elm/SubElm"));
            // The text has no S18 segment, so parsing the XML back must not write the hidden
            // group.
            Assert.Equal(edi, AstEdifact.Parse(xml11, ref errors).ToString());
            Assert.Null(errors);
            // An empty line becomes "." in the output. A true flag also ends the last piece with a
            // backslash. A line ended by an explicit line break, such as "To", gets none.
            Assert.Equal(new[] { "To", ".", "linjer\\" }, EdiUtils.klipftx("To\n\nlinjer", true));
            // The format code carries one letter per setter, in the order the setters are called.
            Assert.Equal("FFH", EdiUtils.Format.Empty.SetFixed().SetBold().SetRight().ToString());
            // A positioned error prints its line and position before the text, an error without a
            // position prints the text alone, and errors print one to a line in the order added.
            PosErrors.AddError(ref errors, 2, 5, "Fejl");
            PosErrors.AddError(ref errors, "Anden fejl");
            Assert.Equal(Edi.Lines("linie:2 position:5 Fejl", "Anden fejl"), errors.ToString());
        }

        [Fact]
        public void TestAll_runs_every_routine()
        {
            // Runs the library's own test routine; this test fails only if that routine throws.
            new global::Converter.Test().TestAll();
        }

        [Fact]
        public void generated_classes_serialize()
        {
            // Takes all public, non-generic classes of the generated assembly. The first loop uses
            // those in Emessage's namespace; the second uses the data contracts in the PLO
            // namespace.
            Type[] types = typeof(Emessage).Assembly.GetTypes().Where(t => t.IsClass && t.IsPublic && !t.IsGenericType).ToArray();
            foreach (Type type in types.Where(t => t.Namespace == typeof(Emessage).Namespace))
            {
                // The XmlSerializer constructor throws when it cannot map a type, so this checks
                // that every class in the namespace can be mapped.
                Assert.NotNull(new XmlSerializer(type));
            }
            // ItemsElementName gives the element name for the item at the same index, so the
            // BreakableText is written as a Bold element.
            FormattedTextType text = new FormattedTextType { Items = new object[] { new BreakableText() }, ItemsElementName = new[] { ItemsChoiceType1.Bold } };
            Emessage emessage = new Emessage { Envelope = new EnvelopeType() };
            emessage.Items.Add(new HistopathologyReportType());
            Assert.Contains("<Bold", text.Serialize());
            // The one report item added to Items must survive a Serialize and Deserialize round
            // trip.
            Assert.Single(Emessage.Deserialize(emessage.Serialize()).Items);

            foreach (Type type in types.Where(t => t.Namespace == "oio.lorbetec.plo._2009._12._31" && t.IsDefined(typeof(DataContractAttribute), false)))
            {
                DataContractSerializer serializer = new DataContractSerializer(type);
                MemoryStream stream = new MemoryStream();
                // Activator.CreateInstance needs a public parameterless constructor, so each data
                // contract must have one.
                serializer.WriteObject(stream, Activator.CreateInstance(type));
                // The stream is rewound so that ReadObject reads from the start, not from the end
                // of what was written.
                stream.Position = 0;
                Assert.IsType(type, serializer.ReadObject(stream));
            }
        }
    }
}
