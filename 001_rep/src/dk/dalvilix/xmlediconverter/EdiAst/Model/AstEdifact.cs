/*
 * Models a whole interchange as a UNB segment, a list of letters and a UNZ segment, and converts
 * it to and from other forms. It parses from EDI text or from an XML form (here "Xml11"), writes
 * back through visitors, and turns an interchange into an Emessage document by way of that XML
 * form and a transformation chosen from the first letter's type and version. The reverse path
 * loads an Emessage, transforms it to the XML form, parses it, then runs two repair visitors.
 * Problems are mostly added to a PosErrors list passed by ref instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using dk.dalvilix.Xml.Schema;
using dk.dalvilix.xml.Transformation;
using dk.dalvilix.xmlediconverter.DOMEdi;
using dk.dalvilix.xmlediconverter.EdiAst.Parser;
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;
using dk.dalvilix.xmlediconverter.Error;

namespace dk.dalvilix.xmlediconverter.EdiAst.Model
{
    public class AstEdifact : AstObject
    {
        private AstSegment unb;
        private AstSegment unz;

        /// <summary>
        /// Created empty on first read, like the letter's UNH; the interchange getters at the end
        /// read fixed positions in it.
        /// </summary>
        internal AstSegment Unb
        {
            get
            {
                if (unb == null)
                {
                    unb = new AstSegment("UNB", this);
                }
                return unb;
            }
            set
            {
                unb = value;
            }
        }

        private List<AstBrev> breve = new List<AstBrev>();
        public List<AstBrev> Breve
        {
            get
            {
                return breve;
            }
        }

        public AstBrev Brev(int brevNo)
        {
            return Brev(brevNo, false);
        }
        /// <summary>
        /// With create set, new empty letters are appended until the index exists: with 1 letter
        /// and brevNo 3, letters 1, 2 and 3 are added and letter 3 is returned. A negative index
        /// adds nothing and gives null, as does any index past the end without create.
        /// </summary>
        public AstBrev Brev(int brevNo, bool create)
        {
            if (create)
            {
                for (int i = breve.Count; i <= brevNo; ++i)
                {
                    breve.Add(new AstBrev(this));
                }
            }
            if (0 > brevNo || brevNo >= Breve.Count)
            {
                return null;
            }
            return Breve[brevNo];
        }
        /// <summary>
        /// The indexer always passes create as true, so reading a far index grows the list.
        /// </summary>
        public AstBrev this[int brevNo]
        {
            get
            {
                return Brev(brevNo, true);
            }
        }



        internal AstSegment Unz
        {
            get
            {
                if (unz == null)
                {
                    unz = new AstSegment("UNZ", this);
                }
                return unz;
            }
            set
            {
                unz = value;
            }
        }



        /// <summary>
        /// Both text overloads delegate to AstEdifactParser, with or without parser options,
        /// passing null as the location resolver.
        /// </summary>
        public static AstEdifact Parse(TextReader sr, ref PosErrors errors)
        {

            AstEdifactParser parser = new AstEdifactParser();
            return parser.parse(sr, null, ref errors);
        }


        public static AstEdifact Parse(TextReader sr, ref PosErrors errors, AstEdifactParserOptions options)
        {

            AstEdifactParser parser = new AstEdifactParser();
            return parser.parse(sr, null, ref errors, options);
        }


        /// <summary>
        /// Loads the whole reader into an XDocument and parses that with the XML-form parser.
        /// </summary>
        public static AstEdifact Parse(XmlReader xr, ref PosErrors errors)
        {
            return AstEdifact.Parse(XDocument.Load(xr), ref errors);
        }

        public static AstEdifact Parse(XDocument xml11, ref PosErrors errors)
        {
            AstXml11Parser parser = new AstXml11Parser();
            return parser.parse(xml11, null, ref errors);
        }

        /// <summary>
        /// Walks the tree with a visitor that writes EDI text to the writer, then flushes it;
        /// ToString uses this with a StringWriter to return the text.
        /// </summary>
        public void writeTo(TextWriter w)
        {
            AstToEdiVisitor visitor = new AstToEdiVisitor(w);
            this.accept(visitor, null);
            w.Flush();
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            TextWriter sw = new StringWriter(sb);
            writeTo(sw);
            return sb.ToString();
        }
        public void writeTo(XmlWriter w)
        {

            AstToXml11Visitor visitor = new AstToXml11Visitor(w);
            this.accept(visitor, null);
            w.Flush();
        }

        /// <summary>
        /// The using block closes the XDocument's writer before returning, so everything the
        /// visitor wrote is in the result.
        /// </summary>
        public XDocument ToXml11()
        {

            XDocument result = new XDocument();

            using (XmlWriter w = result.CreateWriter())
            {
                this.writeTo(w);
            }

            return result;
        }

        /// <summary>
        /// Calls the full overload with removeTransErrors true, ignoreTransErrors false,
        /// continueOnTransErrors false, ignoreValErrors false and continueOnValErrors true.
        /// </summary>
        public XDocument ToEMessage(ref PosErrors errors, IXmlTransformations transformations, IDomEdiConverterProperties props, IXmlValidations validations)
        {
            return ToEMessage(ref errors, transformations, props, true, false, false, validations, false, true);
        }

        public XDocument ToEMessage(ref PosErrors errors, IXmlTransformations transformations, IDomEdiConverterProperties props,
                                    bool removeTransErrors, bool ignoreTransErrors, bool continueOnTransErrors,
                                    IXmlValidations validations, bool ignoreValErrors, bool continueOnValErrors)
        {
            // A null props falls back to the DOMEdiQuickProperties instance.
            if (props == null)
            {
                props = DOMEdiQuickProperties.getInstance();
            }
            XDocument result = null;
            // Type and version come from the first letter, created if absent; these two reads run
            // before the try, so an exception from them is not turned into a PosErrors entry.
            string editype = this.getBrevType(0, true).Value;
            string ediversion = this.getBrevVersion(0, true).Value;
            try
            {

                
                // A null namespace means no converter is configured for this type and version; the
                // error is added and null is returned.
                string relatedNamespace = props.GetRelatedNamespace(editype, ediversion);


                


                if (relatedNamespace == null)
                {
                    PosErrors.AddError(ref errors, $"Der findes ingen oversætter for [{editype},{ediversion}]");
                }
                else
                {
                    Uri transToEmessage = props.GetXml112EmessageUri(relatedNamespace);

                    XDocument xml11 = this.ToXml11();
                    // Converts to the XML form first, then applies the transformation found for
                    // the namespace; a null result is reported and returned as null.
                    result = transformations.Transform(xml11, transToEmessage);

                    if (result == null)
                    {
                        PosErrors.AddError(ref errors, $"Kan ikke oversætte [{editype},{ediversion}] til Emessage");
                    }
                    // When DOMEdiUtils.HasFejl finds error markers in the result, the result is
                    // dropped unless continueOnTransErrors is set; the remove and ignore flags are
                    // passed through to it.
                    if (result != null && DOMEdiUtils.HasFejl(result.Root, ref errors, true, removeTransErrors, ignoreTransErrors) && !continueOnTransErrors)
                    {
                        result = null;
                    }
                    if (result != null && validations != null)
                    {

                        // Validation messages go to a separate list first, so ignoreValErrors can
                        // keep them out of errors while they still count below.
                        PosErrors valerrors = new PosErrors();

                        validations.validate(result, delegate (object o, System.Xml.Schema.ValidationEventArgs e) 
                        { valerrors.Add(new PosError(string.Format("Fejl i schemavalidering af [{0},{1}]: {2}:{3}", editype, ediversion, e.Severity, e.Message))); });
                        
                        if (!ignoreValErrors)
                        {
                            PosErrors.AddErrors(ref errors, valerrors);
                        }

                        // The result is dropped on any validation message unless
                        // continueOnValErrors is set, even when ignoreValErrors kept those
                        // messages out of errors.
                        if (valerrors.Count > 0 && !continueOnValErrors)
                        {
                            result = null;
                        }

                    }


                }
            }
            catch (Exception ex)
            {
                // Any exception inside the try becomes one error entry naming type and version,
                // and whatever result was set so far is returned.
                PosErrors.AddError(ref errors, string.Format("Fejl i forbindelse med oversættelse af [{0},{1}] {2}", editype, ediversion, ex.Message));
            }

            return result;
        }

        public XDocument ToViewEmessage(ref PosErrors errors, IXmlTransformations transformations, IDomEdiConverterProperties props, IXmlValidations validations)
        {
            return ToEmessageHtmlPresentation(ref errors, transformations, props, validations, true);
        }

        public XDocument ToShowEmessage(ref PosErrors errors, IXmlTransformations transformations, IDomEdiConverterProperties props, IXmlValidations validations)
        {
            return ToEmessageHtmlPresentation(ref errors, transformations, props, validations, false);
        }

        /// <summary>
        /// Builds the Emessage with the default flags of the four-argument ToEMessage, then applies
        /// a second transformation chosen by the Emessage root's namespace: the view one when
        /// viewEmessage is true, the show one otherwise. Null is returned when either step gives
        /// nothing.
        /// </summary>
        private XDocument ToEmessageHtmlPresentation(ref PosErrors errors, IXmlTransformations transformations, IDomEdiConverterProperties props, IXmlValidations validations, bool viewEmessage)
        {
            if (props == null)
            {
                props = DOMEdiQuickProperties.getInstance();
            }
            XDocument result = null;

            XDocument eMessage = this.ToEMessage(ref errors, transformations, props, validations);

            if (eMessage != null)
            {
                Uri transEmessageToHtml = null;
                
                if (viewEmessage)
                {
                    transEmessageToHtml = props.GetViewEmessageUri(DOMEdiUtils.getNS(eMessage.Root));
                }
                else
                {
                    transEmessageToHtml = props.GetShowEmessageUri(DOMEdiUtils.getNS(eMessage.Root));
                }
              
                result = transformations.Transform(eMessage, transEmessageToHtml);


                // This message names the subtype, not the version used by ToEMessage's messages.
                string editype = this.getBrevType(0, true).Value;
                string edisubtype = this.getBrevSubType(0, true).Value;

                if (result == null)
                {
                    PosErrors.AddError(ref errors, $"Kan ikke oversætte [{editype},{edisubtype}] til html");

                }
            }

            return result;
        }

        /// <summary>
        /// Runs the UNZ/UNT repair visitor over the tree in place and returns this instance so
        /// calls can be chained.
        /// </summary>
        public AstEdifact FixUnzUntAndEmpty()
        {
            AstFixUnzUntEmptyEndingsVisitor visitor = new AstFixUnzUntEmptyEndingsVisitor();
            this.accept(visitor, null);
            return this;
        }

        public AstEdifact XFTX2FTX(ref PosErrors errors)
        {
            AstXFTX2FTXVisitor visitor = new AstXFTX2FTXVisitor(ref errors);
            this.accept(visitor, null);

            // The visitor gets the errors by ref in its constructor and its own list is copied
            // back here after the walk.
            errors = visitor.errors;

            return this;
        }


        /// <summary>
        /// Validation problems are recorded but do not stop the conversion. The Emessage root
        /// namespace picks the transformation to the XML form, which is then parsed and passed
        /// through XFTX2FTX and FixUnzUntAndEmpty in that order.
        /// </summary>
        public static AstEdifact FromEmessage(XmlReader emessageReader, ref PosErrors errors,
                                              IXmlTransformations transformations, IDomEdiConverterProperties props,
                                              IXmlValidations validations)
        {
            AstEdifact edifact = null;
            try
            {
                XDocument emessage = null;

                emessage = XDocument.Load(emessageReader);

                if (validations != null)
                {
                    // C# does not allow a ref parameter inside an anonymous method, so a local
                    // copy is captured by the delegate and written back afterwards.
                    PosErrors valerrors = errors;
                    if (!validations.validate(emessage, delegate (object o, System.Xml.Schema.ValidationEventArgs e) { PosErrors.AddError(ref valerrors, e.Severity.ToString() + ":" + e.Message); }))
                    {
                        PosErrors.AddError(ref valerrors, "Kunne ikke validere Emessage");
                    }
                    errors = valerrors;
                }
                XNamespace emessageNS = emessage.Root.Name.Namespace;
                if (props == null)
                {
                    props = DOMEdiQuickProperties.getInstance();
                }
                Uri emessage2xml11 = props.GetEmessage2Xml11Uri(emessageNS.ToString());

                XDocument xml11 = transformations.Transform(emessage, emessage2xml11);

                edifact = AstEdifact.Parse(xml11, ref errors);
                edifact.XFTX2FTX(ref errors);
                edifact.FixUnzUntAndEmpty();
            }
            catch (Exception ex)
            {

                // Any exception, including from the parse or repair steps, becomes an "Uventet
                // fejl" entry, and whatever edifact was assigned before it is returned.
                PosErrors.AddError(ref errors, "Uventet fejl : " + ex.Message);
            }
            return edifact;
        }


        public static AstEdifact FromEmessage(Stream emessageStream, ref PosErrors errors,
                                              IXmlTransformations transformations, IDomEdiConverterProperties props, IXmlValidations validations)
        {
            AstEdifact edifact = null;
            try
            {

                // The XmlReader is disposed when the inner call returns; exceptions from creating
                // it are caught here the same way.
                using (XmlReader sourceReader = XmlReader.Create(emessageStream))
                {
                    edifact = AstEdifact.FromEmessage(sourceReader, ref errors, transformations, props, validations);
                }
            }
            catch (Exception ex)
            {
                PosErrors.AddError(ref errors, "Uventet fejl : " + ex.Message);
            }

            return edifact;
        }


        public AstEdifact() : base() { }

        public AstEdifact(AstObject parent) : base(parent) { }


        /// <summary>
        /// These interchange getters read subelement 0 of fixed UNB elements, 4, 1, 2 and 8 in
        /// turn, creating the UNB segment if needed.
        /// </summary>
        public AstSubElement getKuvertNr()
        {
            return Unb[4][0];
        }
        public AstSubElement getAfsEAN()
        {
            return Unb[1][0];
        }
        public AstSubElement getModtEAN()
        {
            return Unb[2][0];
        }

        public AstSubElement getKuvkvit()
        {
            return Unb[8][0];
        }

        /// <summary>
        /// With create false and no letter at idx, Brev returns null and the getter call on it
        /// throws.
        /// </summary>
        public AstSubElement getBrevIdentifier(int idx, bool create)
        {
            return Brev(idx, create).getBrevIdentifier();
        }
        public AstSubElement getBrevType(int idx, bool create)
        {
            return Brev(idx, create).getBrevType();
        }
        public AstSubElement getBrevSubType(int idx, bool create)
        {
            return Brev(idx, create).getBrevSubType();
        }
        public AstSubElement getBrevVersion(int idx, bool create)
        {
            return Brev(idx, create).getBrevVersion();
        }


        /// <summary>
        /// UNB is visited whenever the start visit succeeds; letters are visited only when the UNB
        /// visit returns true and stop at the first letter whose visit returns false. UNZ is still
        /// visited after such a stop, and the end visit always runs.
        /// </summary>
        public override bool accept(IAstVisitor visitor, object data)
        {
            if (visitor.visitAstEdifactStart(this, data))
            {
                if (unb.accept(visitor, data))
                {
                    foreach (AstBrev brev in breve)
                    {
                        if (!brev.accept(visitor, data))
                        {
                            break;
                        }
                    }
                }
                unz.accept(visitor, data);
            }
            return visitor.visitAstEdifactEnd(this, data);
        }


    }
}
