/*
 * Builds the tree from the XML form of an interchange, element by element, following the layout in
 * the comment below. Each read method creates a node with its parent, copies location and
 * occurrence attributes, removes FEJL child elements from the input into the error list, then
 * reads its children. Missing required parts are raised as exceptions that readEdifact turns into
 * one error entry and a null result. Parsing changes the input document, since the FEJL elements
 * are removed from it.
 */
using System.Collections.Generic;
using System.Linq;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.Error;
using dk.dalvilix.xmlediconverter.location;
using Edi = dk.dalvilix.xmlediparser.Edi;
using System;
using System.Xml.Linq;
using dk.dalvilix.xmlediconverter.DOMEdi;

/* Forløbet er :
 * ------------
 * 
 * Loop gennem alle elementer i Edifact elementet :
 * Edifact
 *      UNB
 *      Brev
 *      Brev
 *      ......
 *      UNZ
 *      
 *      
 * Brev
 *      Att
 *      UNH
 *      BrevIndhold
 *      UNT
 * 
 * BrevIndhold
 *      Att
 *      
 *      Gentagen igen */
namespace dk.dalvilix.xmlediconverter.EdiAst.Parser
{
    public class AstXml11Parser
    {
        private System.Xml.Linq.XDocument Xml11;
        private AstEdifact edifact = null;
        private PosErrors errors;
        private IHasLocation locationResolver;

        /// <summary>
        /// Resets the state kept in the fields, so one instance can parse again; errors are held in
        /// a field while reading and written back to the caller on return.
        /// </summary>
        internal AstEdifact parse(System.Xml.Linq.XDocument Xml11, IHasLocation locationResolver, ref PosErrors errors)
        {
            this.edifact = null;
            this.Xml11 = Xml11;
            this.errors = errors;
            this.locationResolver = locationResolver;

            if (!this.readEdifact())
            {
                this.edifact = null;
            }


            errors = this.errors;
            return this.edifact;
        }

        private bool readEdifact()
        {


            try
            {
                // Looks for an unqualified Edifact element at the document root; a namespaced root
                // is not found and gives the first error.
                XElement edifactE = Xml11.Element("Edifact");
                if (edifactE == null)
                {
                    throw new Exception("Xml dokumnentet indeholder ikke en edifact");
                }

                edifact = new AstEdifact();
                getAstObjAtts(edifact, edifactE);
                removeFejl(edifactE);

                XElement unbE = edifactE.Element("UNB");
                if (unbE == null)
                {
                    throw new Exception("Xml dokumentet indeholder ikke et UNB segment");
                }

                edifact.Unb = readSegment(unbE, edifact);

                // At least one Brev element is required; letters are added in document order.
                IEnumerable<XElement> brevE = edifactE.Elements("Brev");
                if (brevE.Count() <= 0)
                {
                    throw new Exception("Xml dokumentet indeholder ingen breve");
                }

                foreach (var brevEn in brevE)
                {
                    edifact.Breve.Add(readBrev(brevEn, edifact));
                }
                
                XElement unzE = edifactE.Element("UNZ");
                if (unzE == null)
                {
                    throw new Exception("Xml dokumentet indeholder ikke et UNZ segment");
                }

                edifact.Unz = readSegment(unzE, edifact);
                
            }
            catch (Exception ex)
            {
                PosErrors.AddError(ref errors, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// UNH, BrevIndhold and UNT must each be present, found by element name whatever their
        /// order in the XML; a missing one throws to readEdifact.
        /// </summary>
        private AstBrev readBrev(XElement brevE, AstObject parent )
        {
            AstBrev brev = new AstBrev(parent);
            getAstObjAtts(brev, brevE);
            removeFejl(brevE);

            XElement unh = brevE.Element("UNH");
            if (unh == null)
            {
                throw new Exception("Xml dokumentet indeholder et brev uden UNH segment");
            }

            brev.Unh = readSegment(unh, brev);

            XElement brevIndhold = brevE.Element("BrevIndhold");
            if (brevIndhold == null)
            {
                throw new Exception("Xml dokumentet indeholder et brev uden brevindhold");
            }

            brev.BrevIndhold = readBrevIndhold(brevIndhold, brev);
            
            XElement unt = brevE.Element("UNT");
            if (unt == null)
            {
                throw new Exception("Xml dokumentet indeholder et brev uden UNT segment");
            }

            brev.Unt = readSegment(unt, brev);


            return brev;
        }

        private AstBrevIndhold readBrevIndhold(XElement brevIndholdE, AstBrev parent)
        {
            AstBrevIndhold brevIndhold = new AstBrevIndhold(parent);
            getAstObjAtts(brevIndhold, brevIndholdE);
            removeFejl(brevIndholdE);

            // Every child element of the body is read as a segment or group; no Elm filter is used
            // at this level.
            foreach (var segorseggrpE in brevIndholdE.Elements())
            {
                brevIndhold.Segs.Add(readSegOrSeggrp(segorseggrpE, brevIndhold));
            }

            return brevIndhold;
        }


        private AstSegment readSegOrSeggrp(XElement segorseggrpE, AstSegmentGroup parent)
        {
            // The name alone decides between group and segment, through Edi.EdiUtils.isseggrp.
            if (Edi.EdiUtils.isseggrp(segorseggrpE.Name.LocalName))
            {
                return readSegmentGroup(segorseggrpE, parent);
            }
            return readSegment(segorseggrpE, parent);

        }

        private AstSegment readSegmentGroup(XElement seggrpE, AstSegmentGroup parent)
        {
            AstSegmentGroup astSeggrp = new AstSegmentGroup(seggrpE.Name.LocalName, parent);
            getAstObjAtts(astSeggrp, seggrpE);
            // The hidden attribute defaults to false when absent.
            astSeggrp.IsHidden = DOMEdiUtils.getAtt(seggrpE, "hidden", false);

            removeFejl(seggrpE);

            // All Elm children are read before any nested segments, so a group keeps its elements
            // and its segments in two lists whatever their order in the XML.
            foreach (XElement elmE in seggrpE.Elements("Elm"))
            {
                astSeggrp.Elms.Add(readElm(elmE, astSeggrp));
            }

            foreach (XElement segorseggrpE in seggrpE.Elements().Where((e) => { return e.Name.LocalName != "Elm"; }))
            {
                astSeggrp.Segs.Add(readSegOrSeggrp(segorseggrpE, astSeggrp));
            }

            return astSeggrp;
        }


        private AstSegment readSegment(XElement segE, AstObject parent)
        {
            AstSegment seg = new AstSegment(segE.Name.LocalName, parent);
            getAstObjAtts(seg, segE);
            seg.IsBinary = DOMEdiUtils.getAtt(segE, "binary", false);
            removeFejl(segE);

            // Only Elm children are read; other child elements of a segment are skipped.
            foreach (XElement elmE in segE.Elements("Elm"))
            {
                seg.Elms.Add(readElm(elmE, seg));
            }

            return seg;
        }


        private AstElement readElm(XElement elmE, AstSegment parent)
        {
            AstElement elm = new AstElement(parent);
            getAstObjAtts(elm, elmE);
            removeFejl(elmE);

            foreach (XElement subElmE in elmE.Elements("SubElm"))
            {
                elm.Subelms.Add(readSubelm(subElmE, elm));
            }

            return elm;
        }


        private AstSubElement readSubelm(XElement subelmE, AstElement parent)
        {
            AstSubElement subelm = new AstSubElement(parent);
            getAstObjAtts(subelm, subelmE);
            subelm.IsBase64 = DOMEdiUtils.getAtt(subelmE, "base64", false);
            removeFejl(subelmE);
            // Value starts empty and adds text and CDATA nodes in document order, skipping child
            // elements: text "ab", CDATA "<c>" and text "d" give "ab<c>d".
            subelm.Value = "";
            subelm.FormattedTexts = DOMEdiUtils.readFormattedTexts(subelmE, Edi.EdiUtils.Format.Empty);

            foreach (var content in subelmE.Nodes())
            {
                switch (content.NodeType)
                {
                    case System.Xml.XmlNodeType.Text:
                        subelm.Value += ((XText)content).Value;
                        break;
                    case System.Xml.XmlNodeType.CDATA:
                        subelm.Value += ((XCData)content).Value;
                        break;

                }
            }

            return subelm;
        }

        private IEnumerable<XElement> removeFejl(XElement element)
        {
            // Copied to a list first: removing while the lazy query runs would end it after the first.
            IEnumerable<XElement> fejls =  element.Elements("FEJL").ToList();
            foreach (var fejl in fejls)
            {
                // Each FEJL text becomes one error entry before the element is removed from the
                // input document.
                PosErrors.AddError(ref errors, fejl.Value);
                fejl.Remove();

            }
            return fejls;
        }

        /// <summary>
        /// Location and both occurrence counts come from the DOMEdiUtils readers; this runs before
        /// removeFejl in every read method.
        /// </summary>
        private void getAstObjAtts(AstObject astObject, XElement e)
        {
            astObject.Location = DOMEdiUtils.getLocation(e);

            astObject.MinOccurs = DOMEdiUtils.getMinOccurs(e);
            astObject.MaxOccurs = DOMEdiUtils.getMaxOccurs(e);
        }

    }
}
