/*
 * Holds the body of a letter as a segment group named "BrevIndhold" and marked hidden. Its accept
 * wraps the normal group traversal in the visitor's BrevIndhold start and end calls.
 */
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;


namespace dk.dalvilix.xmlediconverter.EdiAst.Model
{
    public class AstBrevIndhold : AstSegmentGroup
    {

        public override bool accept(IAstVisitor visitor, object data)
        {
            return this.acceptAsBrevIndhold(visitor, data);
        }

        public bool acceptAsBrevIndhold(IAstVisitor visitor, object data)
        {
            // The group's segments are traversed only when the start visit returns true; the end
            // visit always runs.
            if (visitor.visitAstBrevIndholdStart(this, data))
            {
                this.acceptAsSegmentGroup(visitor, data);
            }
            return visitor.visitAstBrevIndholdEnd(this, data); ;
        }


        public AstBrevIndhold()
            : base("BrevIndhold")
        {
            IsHidden = true;
        }

        public AstBrevIndhold(AstBrev parent)
            : base("BrevIndhold", parent)
        {
            IsHidden = true;
        }


    }
}
