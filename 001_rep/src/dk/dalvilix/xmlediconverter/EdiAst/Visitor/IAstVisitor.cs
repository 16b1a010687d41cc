using dk.dalvilix.xmlediconverter.EdiAst.Model;

namespace dk.dalvilix.xmlediconverter.EdiAst.Visitor
{
    public interface IAstVisitor
    {
        //Returnere true hvis ikke ændringer - false hvis ændringer i dok og rekursien denovenop skal stoppes.
        //Måden dette håndteres på, fordi AstVisitoren skal sørge for at læsning og evt. Cret af sibling og Children
        //ikke tages efter at doc er ændret.
        bool visitAstEdifactStart(AstEdifact astObject, object data);
        bool visitAstEdifactEnd(AstEdifact astObject, object data);

        bool visitAstBrevStart(AstBrev astObject, object data);
        bool visitAstBrevEnd(AstBrev astObject, object data);

        bool visitAstBrevIndholdStart(AstBrevIndhold astObject, object data);
        bool visitAstBrevIndholdEnd(AstBrevIndhold astObject, object data);

        bool visitAstSegmentGroupStart(AstSegmentGroup astObject, object data);
        bool visitAstSegmentGroupEnd(AstSegmentGroup astObject, object data);

        bool visitAstSegmentStart(AstSegment astObject, object data);
        bool visitAstSegmentEnd(AstSegment astObject, object data);

        bool visitAstElementStart(AstElement astObject, object data);
        bool visitAstElementEnd(AstElement astObject, object data);

        /// <summary>
        /// Subelements have no End call; they are the leaves of the tree.
        /// </summary>
        bool visitAstSubElement(AstSubElement astObject, object data);
    }
}
