/*
 * Turns an AST back into EDIFACT text using the fixed default separators. It writes the UNA header
 * first, then each segment as its name, '+' before every element, ':' between subelements, and the
 * terminator plus a newline. Values are escaped with def_ediesc, and binary segments are written
 * as their decoded raw bytes instead. isInBinary and firstSubElement carry state from a start
 * handler to the calls that follow, so this relies on each segment ending before the next one
 * starts.
 */
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediparser.Edi;
using System;
using System.IO;


namespace dk.dalvilix.xmlediconverter.EdiAst.Visitor
{
    public class AstToEdiVisitor : BasicAstVisitor
    {
        private TextWriter w;
        private bool isInBinary;
        private bool firstSubElement;

        public AstToEdiVisitor(TextWriter w)
        {
            this.w = w;
        }

        public override bool visitAstEdifactStart(AstEdifact astObject, object data)
        {
            w.WriteLine(EdiUtils.def_unaseg);
            return true;
        }

        public override bool visitAstSegmentGroupStart(AstSegmentGroup astObject, object data)
        {
            if (astObject.IsHidden)
            {
                astObject.acceptAsSegmentOwner(this, data);
                return false;
            }
            return true;
        }

        public override bool visitAstSegmentStart(AstSegment astObject, object data)
        {
            // Kept in a field because visitAstSegmentEnd needs it to leave out the terminator
            // after raw bytes.
            isInBinary = astObject.IsBinary;
            if (isInBinary)
            {
                AstSubElement subelm = astObject.Elms[0][0];
                if (subelm.IsBase64)
                {
                    // Each decoded byte becomes the char with the same code (0 to 255), so the
                    // writer's encoding decides which bytes reach the output.
                    foreach (byte bt in Convert.FromBase64String(subelm.Value))
                    {
                        w.Write((char)bt);
                    }
                }
                return false;
            }
            else
            {
                w.Write(astObject.Name);
                return true;
            }
        }

        public override bool visitAstSegmentEnd(AstSegment astObject, object data)
        {
            if (!isInBinary)
            {
                w.WriteLine(EdiUtils.def_segsep);
            }
            return true;
        }

        public override bool visitAstElementStart(AstElement astObject, object data)
        {
            w.Write(EdiUtils.def_elmsep);
            // Reset for each element so that its first subelement gets no ':' before it. Example:
            // subelements A and B?C give +A:B??C.
            firstSubElement = true;
            return true;
        }

        public override bool visitAstSubElement(AstSubElement astObject, object data)
        {
            if (!firstSubElement) 
                w.Write(EdiUtils.def_subsep);
            firstSubElement = false;
            w.Write(EdiUtils.def_ediesc(astObject.Value));
            return true;
        }
    }
}
