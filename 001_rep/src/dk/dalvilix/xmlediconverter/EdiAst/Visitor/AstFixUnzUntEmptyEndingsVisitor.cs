/*
 * Walks one EDIFACT tree, removes trailing empty values and fills in the control counts. Each
 * subelement visit records the last subelement that has a value. Each element end cuts the empty
 * tail of its subelements and tells the segment whether anything was kept, and each segment end
 * cuts its trailing empty elements. Each Brev counts the segments visited inside it and writes
 * that count and UNH's first element into UNT. The tree end writes the Brev count and UNB's fifth
 * element into UNZ. The counters are fields reset at each start, so starts and ends must arrive in
 * matching pairs.
 */
using dk.dalvilix.xmlediconverter.EdiAst.Model;

namespace dk.dalvilix.xmlediconverter.EdiAst.Visitor
{
    public class AstFixUnzUntEmptyEndingsVisitor : IAstVisitor
    {
        private int antalbreve;
        private int antalseg;
        private int elmno;
        private int lastNonEmptyElement;
        private int subelmNo;
        private int lastNonEmptySubElement;

        public bool visitAstEdifactStart(AstEdifact astObject, object data)
        {
            // Reset per tree, so the same visitor can be run on another AstEdifact.
            antalbreve = 0;
            return true;
        }

        public bool visitAstEdifactEnd(AstEdifact astObject, object data)
        {
            astObject.Unz[0][0].Value = antalbreve.ToString();
            astObject.Unz[1][0].Value = astObject.Unb[4][0].Value;
            return true;
        }

        public bool visitAstBrevStart(AstBrev astObject, object data)
        {
            antalbreve++;
            antalseg = 0;
            return true;
        }


        public bool visitAstBrevEnd(AstBrev astObject, object data)
        {
            // Runs after all of the Brev's segments have been visited, so the count covers every
            // segment that reached visitAstSegmentStart in between.
            astObject.Unt[0][0].Value = antalseg.ToString();
            astObject.Unt[1][0].Value = astObject.Unh[0][0].Value;
            return true;
        }

        public bool visitAstBrevIndholdStart(AstBrevIndhold astObject, object data)
        {
            // Segments inside the content are walked here through acceptAsSegmentOwner, so they
            // reach the segment handlers and are counted.
            astObject.acceptAsSegmentOwner(this, data);
            return false;
        }

        public bool visitAstBrevIndholdEnd(AstBrevIndhold astObject, object data)
        {
            return true;
        }

        public bool visitAstSegmentGroupStart(AstSegmentGroup astObject, object data)
        {
            if (astObject.IsHidden)
            {
                astObject.acceptAsSegmentOwner(this, data);
                return false;
            }
            return true;
        }

        public bool visitAstSegmentGroupEnd(AstSegmentGroup astObject, object data)
        {
            return true;
        }

        public bool visitAstSegmentStart(AstSegment astObject, object data)
        {
            antalseg++;
            elmno = 0;
            // -1 means no element with a value yet; if it stays -1, visitAstSegmentEnd removes
            // every element.
            lastNonEmptyElement = -1;
            return true;
        }

        public bool visitAstSegmentEnd(AstSegment astObject, object data)
        {
            // Example: elements X, empty, Y, empty give lastNonEmptyElement 2, so from is 3 and
            // count is 1. Only the trailing one goes, and inner empty elements keep the positions
            // of later ones.
            int from = lastNonEmptyElement + 1;
            int count = astObject.Elms.Count - from;
            if (count > 0)
            {
                astObject.Elms.RemoveRange(from, count);
            }
            return true;
        }

        public bool visitAstElementStart(AstElement astObject, object data)
        {
            subelmNo = 0;
            lastNonEmptySubElement = -1;
            return true;
        }

        public bool visitAstElementEnd(AstElement astObject, object data)
        {
            // Example: subelements "A", "" and null give lastNonEmptySubElement 0, so from is 1
            // and count is 2, leaving only "A". With no value at all, every subelement is removed
            // and the element itself stays.
            int from = lastNonEmptySubElement + 1;
            int count = astObject.Subelms.Count - from;
            if (count > 0)
            {
                astObject.Subelms.RemoveRange(from, count);
            }
            // Only an element with a value moves the segment's marker. elmno still advances for
            // empty ones, so it keeps matching the element's index in Elms.
            if (lastNonEmptySubElement >= 0)
            {
                lastNonEmptyElement = elmno;
            }
            elmno++;
            return true;
        }

        public bool visitAstSubElement(AstSubElement astObject, object data)
        {
            // Null and "" both count as empty.
            if (astObject.Value != null && !"".Equals(astObject.Value))
            {
                lastNonEmptySubElement = subelmNo;
            }
            subelmNo++;
            return true;
        }
    }
}
