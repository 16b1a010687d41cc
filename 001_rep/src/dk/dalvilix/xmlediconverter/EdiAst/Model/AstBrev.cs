/*
 * Models one message inside an interchange: a UNH header segment, a body of segments and groups,
 * and a UNT trailer. The three parts are created on first read, so a caller can fill in a new
 * letter without setting them first. The getters read fixed element and subelement positions in
 * the header, and accept walks all three parts for a visitor.
 */
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;

namespace dk.dalvilix.xmlediconverter.EdiAst.Model
{
    public class AstBrev : AstObject
    {
        /// <summary>
        /// Creates an empty UNH segment parented to this letter the first time it is read; the
        /// setter can replace it, for example with a segment read by a parser.
        /// </summary>
        internal AstSegment Unh
        {
            get
            {
                if (unh == null)
                {
                    unh = new AstSegment("UNH", this);
                }
                return unh;
            }
            set
            {
                unh = value;
            }
        }
        internal AstBrevIndhold BrevIndhold
        {
            get
            {
                if (brevIndhold == null)
                {
                    brevIndhold = new AstBrevIndhold(this);
                }
                return brevIndhold;
            }
            set
            {
                brevIndhold = value;
            }
        }
        internal AstSegment Unt
        {
            get
            {
                if (unt == null)
                {
                    unt = new AstSegment("UNT", this);
                }
                return unt;
            }
            set
            {
                unt = value;
            }
        }


        private AstSegment unh;
        private AstBrevIndhold brevIndhold;
        private AstSegment unt;
        /// <summary>
        /// The body is visited only when the UNH visit returns true, while UNT is visited whenever
        /// the start visit succeeds; the end visit always runs and its result is returned.
        /// </summary>
        public override bool accept(IAstVisitor visitor, object data)
        {
            if (visitor.visitAstBrevStart(this, data))
            {
                if (unh.accept(visitor, data))
                {
                    brevIndhold.accept(visitor, data);
                }
                unt.accept(visitor, data);
            }
            return visitor.visitAstBrevEnd(this, data); ;
        }


        public AstBrev()
            : base()
        {

        }

        public AstBrev(AstObject parent)
            : base(parent)
        {

        }

        /// <summary>
        /// Reads subelement 0 of element 0 of UNH through the segment's indexers; the type and
        /// subtype getters use elements 1 and 2 the same way.
        /// </summary>
        public AstSubElement getBrevIdentifier()
        {
            return Unh[0][0];
        }
        public AstSubElement getBrevType()
        {
            return Unh[1][0];
        }
        public AstSubElement getBrevSubType()
        {
            return Unh[2][0];
        }
        /// <summary>
        /// Uses the same UNH element as the type (index 1) but its subelement at index 4.
        /// </summary>
        public AstSubElement getBrevVersion()
        {
            return Unh[1][4];
        }

    }
}
