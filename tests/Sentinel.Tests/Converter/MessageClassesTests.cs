/*
 * Round-trips generated PLO message classes through XmlSerializer with small Write and Read
 * helpers. It then drives two converter failure paths: a reader that fails at the end of its text,
 * and a validator with its own one-element schema. Together these show that read errors and schema
 * messages reach the PosErrors list and that the failing call returns null.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using dk.dalvilix.Xml.Schema;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.Error;
using oio.lorbetec.plo._2009._12._31;
using Xunit;

namespace Sentinel.Tests.Converter
{
    /// <summary>The generated PLO classes as XmlSerializer XML, and the converter's read and schema errors.</summary>
    public class MessageClassesTests
    {
        /// <summary>
        /// Serializes with the object's runtime type, so Write can take any object.
        /// </summary>
        static string Write(object o)
        {
            StringWriter w = new StringWriter();
            new XmlSerializer(o.GetType()).Serialize(w, o);
            return w.ToString();
        }

        static T Read<T>(string xml) => (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));

        [Fact]
        public void Generated_forms_and_codes_go_through_XmlSerializer()
        {
            BinaerSamlingType binaer = new BinaerSamlingType();
            // The two enum members differ only by a suffix, and both must come back as distinct
            // values.
            binaer.BinaerStruktur.Add(new BinaerStrukturType { UUID = "1", BinaerIndholdKode = BinaerIndholdKodeType.image });
            binaer.BinaerStruktur.Add(new BinaerStrukturType { UUID = "2", BinaerIndholdKode = BinaerIndholdKodeType.image1 });
            BoerneSkemaSamlingType boerne = new BoerneSkemaSamlingType();
            // The collection initializer inside the object initializer calls Add on the list the
            // constructor already made. It does not assign a new list.
            boerne.BoerneSkemaStruktur.Add(new BoerneSkemaStrukturType { KommentarLinieSamling = { "linje 3" } });
            ReferenceSamlingType reference = new ReferenceSamlingType();
            reference.ReferenceStruktur.Add(new ReferenceStrukturType { KommentarLinieSamling = { "linje 4" } });
            CaveSamlingType cave = new CaveSamlingType();
            cave.CaveStruktur.Add(new CaveStrukturType { KommentarLinieSamling = { "linje 5" } });
            // XmlSerializer writes the value only when GenudleveringsIntervalKodeSpecified is
            // true. The enum's C# name escapes the å, but the written XML must carry the letter
            // itself.
            MedicinEnkeltOrdinationStrukturType medicin = new MedicinEnkeltOrdinationStrukturType { GenudleveringsIntervalKode = GenudleveringsIntervalKodeType.Mu00E5nederMellemGenudlevering, GenudleveringsIntervalKodeSpecified = true };

            Assert.Equal("image image1", string.Join(" ", Read<BinaerSamlingType>(Write(binaer)).BinaerStruktur.Select(b => b.BinaerIndholdKode)));
            Assert.Equal("linje 3", Read<BoerneSkemaSamlingType>(Write(boerne)).BoerneSkemaStruktur.Single().KommentarLinieSamling.Single());
            Assert.Equal("linje 4", Read<ReferenceSamlingType>(Write(reference)).ReferenceStruktur.Single().KommentarLinieSamling.Single());
            Assert.Equal("linje 5", Read<CaveSamlingType>(Write(cave)).CaveStruktur.Single().KommentarLinieSamling.Single());
            Assert.Contains("<GenudleveringsIntervalKode>MånederMellemGenudlevering</GenudleveringsIntervalKode>", Write(medicin));
            Assert.Equal(medicin.GenudleveringsIntervalKode, Read<MedicinEnkeltOrdinationStrukturType>(Write(medicin)).GenudleveringsIntervalKode);
        }

        /// <summary>Gives an I/O error where the text ends, as a dropped connection or a bad disk does.</summary>
        class BrokenReader : StringReader
        {
            public BrokenReader(string s) : base(s) { }
            /// <summary>
            /// At the end of the text the read throws instead of returning -1, so the parser fails
            /// exactly where the input runs out.
            /// </summary>
            public override int Read() => Peek() < 0 ? throw new IOException("Disken svarer ikke") : base.Read();
        }

        [Fact]
        public void A_read_error_fails_the_parse_with_its_message()
        {
            PosErrors errors = null;
            // TrimEnd removes the final line break, so the failing read comes right after UNZ's
            // terminator. Parse returns null.
            Assert.Null(AstEdifact.Parse(new BrokenReader(Edi.Letter("MEDRPT", "R0130K", "BGM+LRP+1'").TrimEnd()), ref errors));
            Assert.Contains("Disken svarer ikke", Edi.Text(errors));
        }

        /// <summary>Validates the Emessage's text as a number, so that each message quotes the text.</summary>
        class NumberValidations : IXmlValidations
        {
            /// <summary>
            /// Wraps the whole text of the Emessage in a single Tal element that must be an int.
            /// Each mismatch goes to the handler, and the result is false every time.
            /// </summary>
            public bool validate(XDocument doc, ValidationEventHandler handler)
            {
                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add(XmlSchema.Read(new StringReader("<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='Tal' type='xs:int'/></xs:schema>"), null));
                new XDocument(new XElement("Tal", doc.Root.Value)).Validate(schemas, handler);
                return false;
            }
        }

        [Fact]
        public void A_schema_error_quoting_a_brace_is_reported_and_drops_the_result()
        {
            // The FTX text contains braces, and the reported schema error must quote them
            // unchanged.
            AstEdifact ast = Edi.Parse(Edi.Letter("MEDRPT", "R0130K", "BGM+LRP+1'", "FTX+AAI+++Svar {2}'"), out _);
            PosErrors errors = null;

            // A failed validation makes ToEMessage return null, and the type and version appear in
            // the error's prefix.
            Assert.Null(Edi.Pooled((t, v) => ast.ToEMessage(ref errors, t, null, true, false, false, new NumberValidations(), false, false)));
            Assert.StartsWith("Fejl i schemavalidering af [MEDRPT,R0130K]: Error:", Edi.Text(errors));
            Assert.Contains("Svar {2}", Edi.Text(errors));
        }
    }
}
