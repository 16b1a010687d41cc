/*
 * Checks the rules and failure paths behind the converter's jobs. These cover where EDIFACT parse
 * errors are located and when they leave no tree, what the parser options allow, and how binary
 * UNO data and FEJL elements travel through XML11. They also cover which missing XML11 parts are
 * reported, how XFTX2FTX and klipftx split long text, and how ToEMessage and FromEmessage report
 * schema and FEJL errors under their flags. The last test checks which URIs the resource resolver
 * serves. Most cases build input from Edi's samples and compare the reported errors, one per line,
 * with an expected string.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using dk.dalvilix.xml;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.EdiAst.Parser;
using dk.dalvilix.xmlediconverter.Error;
using dk.dalvilix.xmlediparser.Edi;
using Xunit;

namespace Sentinel.Tests.Converter
{
    /// <summary>The rules and error paths the converter's jobs rest on.</summary>
    public class ConverterRulesTests
    {
        [Theory]
        [InlineData(true, "linie:4 position:13 Ulovligt segmentnavn: 34", "BGM+LRP+1'34'")]
        [InlineData(true, "linie:5 position:1 Element er ikke rigtigt afsluttet", "BGM+LRP+1")]
        [InlineData(false, "linie:5 position:8 Der er angivet 4 segmenter i UNT, der er 3", "BGM+LRP+1'", "UNT+4+1'", "UNZ+1+17'")]
        [InlineData(false, "linie:6 position:9 Kuvertnr i UNB er angivet som 17, men i UNZ er det angivet som 18", "BGM+LRP+1'", "UNT+3+1'", "UNZ+1+18'")]
        [InlineData(false, "linie:4 position:4 Kan ikke finde:S18", "S20+1'", "UNT+3+1'", "UNZ+1+17'")]
        [InlineData(false, "linie:6 position:4 Uventet segment:FTX", "BGM+LRP+1'", "UNT+3+1'", "FTX+AAI'", "UNZ+1+17'")]
        [InlineData(false, "linie:6 position:4 Uventet segment:S01", "BGM+LRP+1'", "UNT+3+1'", "S01+01'", "UNZ+1+17'")]
        public void Parse_reports_errors_with_line_and_position(bool broken, string error, params string[] rest)
        {
            AstEdifact ast = Edi.Parse(Edi.Lines(new[] { Edi.Una, Edi.Unb, "UNH+1+MEDRPT:D:96A:UN:R0130K'" }.Concat(rest).ToArray()), out PosErrors errors);

            // Broken rows make Parse return null. The other rows still return a tree with the
            // error recorded.
            Assert.Equal(broken, ast == null);
            Assert.Equal(Edi.Lines(error), Edi.Text(errors));
        }

        [Fact]
        public void Parse_options_keep_or_drop_what_is_not_allowed()
        {
            // noUnz lacks UNZ's terminator. empty holds a BGM segment with no elements.
            string noUnz = Edi.Lines(Edi.Una, Edi.Unb, "UNH+1+MEDRPT:D:96A:UN:R0130K'", "UNT+2+1'", "UNZ+1");
            string empty = Edi.Letter("MEDRPT", "R0130K", "BGM'", "FTX+AAI'");

            Assert.Null(Edi.Parse(noUnz, out _));
            // ReturnInvalidEdi hands back the tree built so far despite the error, here with its
            // one letter.
            Assert.Single(Edi.Parse(noUnz, out _, new AstEdifactParserOptions { ReturnInvalidEdi = true }).Breve);
            Assert.Null(Edi.Parse(empty, out PosErrors errors));
            Assert.Contains("Ulovligt segmentnavn: BGM", Edi.Text(errors));
            // AllowEmptySegments accepts the bare BGM and writes it back unchanged. Adding
            // IgnoreEmptySegments drops it from the tree.
            Assert.Equal(empty, Edi.Parse(empty, out _, new AstEdifactParserOptions { AllowEmptySegments = true }).ToString());
            Assert.DoesNotContain("BGM", Edi.Parse(empty, out _, new AstEdifactParserOptions { AllowEmptySegments = true, IgnoreEmptySegments = true }).ToString());
        }

        [Fact]
        public void Binary_UNO_data_goes_through_Xml11_as_base64()
        {
            // bin holds a terminator and a line break, which must be carried as data and not read
            // as EDIFACT syntax.
            const string bin = "\u00ff\u0000'\n";
            string edi = Edi.Letter("MEDBIN", "B0131X", "UNO+1+2+3+4'" + bin, "FTX+AAI+++efter'");
            AstEdifact ast = Edi.Parse(edi, out PosErrors errors);
            XDocument xml11 = ast.ToXml11();

            // The value is the base64 of bin's four characters taken as bytes, found by the binary
            // and base64 flags.
            Assert.Equal("/wAnCg==", xml11.XPathSelectElement("//OBJ[@binary='True']/Elm/SubElm[@base64='True']").Value);
            // The bytes follow the UNO segment right after its separator, so the line break moves before them.
            Assert.Equal(edi.Replace("4'" + bin + Environment.NewLine, "4'" + Environment.NewLine + bin), AstEdifact.Parse(xml11, ref errors).ToString());
            Assert.Null(errors);
        }

        [Fact]
        public void Xml11_FEJL_elements_all_become_errors_and_leave_the_document()
        {
            // One FEJL sits inside BrevIndhold, and two more are placed first in the root.
            XDocument xml11 = Edi.Xml11("<FEJL>Tre</FEJL>" + Edi.Seg("BGM", "LRP"));
            xml11.Root.AddFirst(new XElement("FEJL", "En"), new XElement("FEJL", "To"));
            PosErrors errors = null;

            Assert.NotNull(AstEdifact.Parse(xml11, ref errors));
            // Parse still returns a tree, and reports the FEJL texts in document order, so the
            // root's two come before the one inside the letter.
            Assert.Equal(Edi.Lines("En", "To", "Tre"), Edi.Text(errors));
            // Parse changes the caller's document by removing every FEJL element from it.
            Assert.Empty(xml11.Descendants("FEJL"));
        }

        /// <summary>
        /// Each document lacks one required part, and Parse returns null with that part's error
        /// only. An empty Edifact also has no letters and no UNZ, yet only the UNB error appears,
        /// so checking stops at the first missing part.
        /// </summary>
        [Theory]
        [InlineData("<UNB/>", "Xml dokumnentet indeholder ikke en edifact")]
        [InlineData("<Edifact/>", "Xml dokumentet indeholder ikke et UNB segment")]
        [InlineData("<Edifact><UNB/><UNZ/></Edifact>", "Xml dokumentet indeholder ingen breve")]
        [InlineData("<Edifact><UNB/><Brev><UNH/><BrevIndhold/><UNT/></Brev></Edifact>", "Xml dokumentet indeholder ikke et UNZ segment")]
        [InlineData("<Edifact><UNB/><Brev><UNH/><UNT/></Brev><UNZ/></Edifact>", "Xml dokumentet indeholder et brev uden brevindhold")]
        public void Xml11_without_a_required_part_gives_null(string xml, string error)
        {
            PosErrors errors = null;

            Assert.Null(AstEdifact.Parse(XDocument.Parse(xml), ref errors));
            Assert.Equal(Edi.Lines(error), Edi.Text(errors));
        }

        [Fact]
        public void XFTX2FTX_converts_every_text_group_copying_groups_and_reporting_overflow()
        {
            PosErrors errors = null;
            // One XFTX holds two text groups, elements 1–4 and 5–8. Each group becomes its own FTX
            // with its own qualifier.
            AstEdifact twoGroups = AstEdifact.Parse(Edi.Xml11(Edi.Seg("XFTX", "AAI", "1", "", "Første", "ACB", "2", "", "Anden")), ref errors);
            // Twelve lines separated by Break go into an XFTX that may occur once inside an S05
            // that may occur three times. An FTX holds at most five lines as components, so the
            // text needs three FTX, split 5, 5 and 2. Each needs its own copy of S05, which stays
            // within the limit of three, so no overflow is reported.
            AstEdifact copies = AstEdifact.Parse(Edi.Xml11("<S05 maxOccurs=\"3\"><Elm><SubElm>1</SubElm></Elm>"
                + Edi.Seg("XFTX", "AAI", "1", "", "1<Break/>2<Break/>3<Break/>4<Break/>5<Break/>6<Break/>7<Break/>8<Break/>9<Break/>10<Break/>11<Break/>12")
                    .Replace("<XFTX>", "<XFTX maxOccurs=\"1\">") + "</S05>"), ref errors);

            Assert.Contains(Edi.Lines("FTX+AAI+P00++Første'", "FTX+ACB+P00++Anden'"), twoGroups.XFTX2FTX(ref errors).ToString());
            Assert.Null(errors);
            Assert.Contains(Edi.Lines("S05+1'", "FTX+AAI+P00++1:2:3:4:5'", "S05+1'", "FTX+AAI+P00++6:7:8:9:10'", "S05+1'", "FTX+AAI+P00++11:12'"),
                copies.XFTX2FTX(ref errors).ToString());
            Assert.Null(errors);
        }

        [Fact]
        public void XFTX2FTX_reports_the_lines_that_do_not_fit()
        {
            PosErrors errors = null;
            AstEdifact ast = AstEdifact.Parse(Edi.Xml11(Edi.Seg("XFTX", "AAI", "1", "", "1<Break/>2<Break/>3<Break/>4<Break/>5<Break/>6<Break/>7")
                .Replace("<XFTX>", "<XFTX maxOccurs=\"1\">")), ref errors);

            Assert.Contains("FTX+AAI+P00++1:2:3:4:5'", ast.XFTX2FTX(ref errors).ToString());
            // Each of the two lines that do not fit is reported on its own, with the qualifier and
            // the line's text.
            Assert.Equal(Edi.Lines("Too much text in FTX+AAI  6", "Too much text in FTX+AAI  7"), Edi.Text(errors));
        }

        [Fact]
        public void Klipftx_cuts_at_70_after_the_last_break_character()
        {
            // word has no break character, so it is cut at exactly 70 characters. words has a
            // space as its seventieth character, so it is also cut at 70.
            string word = new string('a', 75);
            string words = new string('a', 69) + " bb";

            Assert.Equal(new[] { word.Substring(0, 70) + "\\", "aaaaa" }, EdiUtils.klipftx(word, false));
            Assert.Equal(new[] { words.Substring(0, 70) + "\\", "bb" }, EdiUtils.klipftx(words, false));
            // Here the last space is at position 61, so the cut comes right after it and the run
            // of b's stays whole. With the flag true, even a 70-character text is split after the
            // space, and the last piece also ends in a backslash.
            Assert.Equal(new[] { new string('a', 60) + " \\", new string('b', 14) }, EdiUtils.klipftx(new string('a', 60) + " " + new string('b', 14), false));
            Assert.Equal(new[] { new string('a', 60) + " \\", new string('b', 9) + "\\" }, EdiUtils.klipftx(new string('a', 60) + " " + new string('b', 9), true));
        }
    
        [Fact]
        public void ToEMessage_handles_FEJL_and_schema_errors_as_its_flags_say()
        {
            AstEdifact ast = Edi.Parse(Edi.Letter("", "R0130K", "BGM+X+1'"), out _);
            PosErrors errors = null, kept = null, ignored = null;
            const string fejl = "linie:3 position:4 Der er ikke angivet en brevtype i UNH";

            Edi.Pooled((t, v) =>
            {
                // With the default flags, a letter without a type makes ToEMessage return null.
                Assert.Null(ast.ToEMessage(ref errors, t, null, v));
                Assert.Equal(Edi.Lines(fejl), Edi.Text(errors));
                // Cleared so that the next call's errors are compared on their own.
                errors = null;
                // With this flag set the result is schema-validated. The result is null, and the
                // schema error follows the type error. The [,R0130K] in the message shows the
                // empty type beside the version.
                Assert.Null(ast.ToEMessage(ref errors, t, null, false, false, true, v, false, false));
                Assert.StartsWith(Edi.Lines(fejl) + "Fejl i schemavalidering af [,R0130K]: Error:", Edi.Text(errors));
                Assert.Contains("FEJL", Edi.Text(errors));
                // Turning only the last flag true returns the document with a single FEJL element
                // in its root. The errors recorded match the previous call, as checked after the
                // loop.
                Assert.Single(ast.ToEMessage(ref kept, t, null, false, false, true, v, false, true).Root.Elements(), e => e.Name.LocalName == "FEJL");
                // With the first two flags true and the third false, no FEJL element is written
                // and nothing is reported.
                Assert.DoesNotContain(ast.ToEMessage(ref ignored, t, null, true, true, false, v, false, false).Root.Elements(), e => e.Name.LocalName == "FEJL");
                return 0;
            });
            Assert.Equal(Edi.Text(errors), Edi.Text(kept));
            Assert.Equal("", Edi.Text(ignored));
        }

        [Fact]
        public void FromEmessage_records_schema_and_FEJL_errors_and_still_converts()
        {
            PosErrors errors = null;
            // The embedded sample is a temporary reply that carries a FEJL element.
            AstEdifact ast = Edi.Pooled((t, v) => AstEdifact.FromEmessage(typeof(global::Converter.Test).Assembly
                .GetManifestResourceStream("Converter.Resources.Test.Xml.Test1_XRPT01_midlertidigt_svar_FEJL.xml"), ref errors, t, null, v));
            string[] lines = Edi.Text(errors).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            // The schema complaint about the FEJL child comes first, then the two messages that
            // follow from it.
            Assert.Equal(3, lines.Length);
            Assert.Contains("invalid child element 'FEJL'", lines[0]);
            Assert.Equal(new[] { "Kunne ikke validere Emessage", "Rekvisitionen er ikke modtaget" }, lines.Skip(1));
            // Conversion still goes ahead: the formatted run becomes a PF0 line between two P00
            // lines, and UNT counts 6.
            Assert.Contains(Edi.Lines("FTX+AAI+P00++Svaret er '", "FTX+AAI+PF0++midlertidigt'", "FTX+AAI+P00++.'", "UNT+6+1'"), ast.ToString());
        }

        /// <summary>
        /// The first row uses a namespace the converter knows but holds no Emessage content. The
        /// second row is not well-formed XML.
        /// </summary>
        [Theory]
        [InlineData("<Emessage xmlns='http://rep.oio.dk/lorbetec.dk/xml/schemas/2004/06/01/'><UNB/></Emessage>")]
        [InlineData("<Emessage>")]
        public void FromEmessage_gives_null_on_what_it_cannot_convert(string xml)
        {
            PosErrors errors = null;

            Assert.Null(Edi.Pooled((t, v) => AstEdifact.FromEmessage(new MemoryStream(Encoding.UTF8.GetBytes(xml)), ref errors, t, null, v)));
            // Both cases return null, and their last error is an "Uventet fejl" report.
            Assert.StartsWith("Uventet fejl : ", errors.Last().getErrortext());
        }

        /// <summary>
        /// The host names the assembly and the path names the resource. The first row shows that
        /// the host may be written in upper case.
        /// </summary>
        [Theory]
        [InlineData("res://CONVERTER/Resources/XmlEdiConverter/Xslts/viewemessage.xslt", true)]
        [InlineData("http://example.com/lorbetec.dk/xml/viewemessage.xslt", false)]
        [InlineData("res://Converter/Resources/XmlEdiConverter/Xslts/ukendt.xslt", false)]
        [InlineData("res://Ukendt/Resources/XmlEdiConverter/Xslts/viewemessage.xslt", false)]
        public void Resolver_serves_embedded_resources_only(string uri, bool found)
        {
            ResourceXmlResolver resolver = new ResourceXmlResolver();

            if (found)
            {
                using (Stream s = (Stream)resolver.GetEntity(new Uri(uri), null, typeof(Stream)))
                    Assert.StartsWith("<?xml", new StreamReader(s).ReadLine());
            }
            else
            {
                // Other schemes, unknown resources and unknown assemblies throw
                // FileNotFoundException rather than returning null.
                Assert.Throws<FileNotFoundException>(() => resolver.GetEntity(new Uri(uri), null, typeof(Stream)));
            }
        }
    }
}
