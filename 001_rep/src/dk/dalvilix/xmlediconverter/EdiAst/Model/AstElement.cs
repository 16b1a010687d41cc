/*
 * Models one data element of a segment as an ordered list of subelements. Lookup by index can grow
 * the list with empty subelements, while Value reads without creating anything. Accept passes a
 * visitor over the subelements, and Copy builds a separate element with copied subelements under a
 * given segment.
 */
using System.Collections.Generic;
using System.Linq;
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;


namespace dk.dalvilix.xmlediconverter.EdiAst.Model
{
    public class AstElement : AstObject
    {

        private List<AstSubElement> subelms = new List<AstSubElement>();

        internal List<AstSubElement> Subelms
        {
            get
            {
                return subelms;
            }
            set
            {
                subelms = value;
            }
        }
        public AstSubElement SubElm(int subelmNo)
        {
            return SubElm(subelmNo, false);
        }
        /// <summary>
        /// With create set, empty subelements are appended up to the index: with 2 present and
        /// subelmNo 4, three are added and the new one at 4 is returned. A negative index, or one
        /// past the end without create, gives null.
        /// </summary>
        public AstSubElement SubElm(int subelmNo, bool create)
        {
            if (create)
            {
                for (int i = subelms.Count; i <= subelmNo; ++i)
                {
                    subelms.Add(new AstSubElement(this));
                }
            }
            if (0 > subelmNo || subelmNo >= Subelms.Count)
            {
                return null;
            }
            return subelms[subelmNo];
        }
        /// <summary>
        /// The indexer always creates, so chained reads such as segment[1][4] on an empty tree add
        /// subelements.
        /// </summary>
        public AstSubElement this[int subelmNo]
        {
            get
            {
                return SubElm(subelmNo, true);
            }
        }
        /// <summary>
        /// Unlike the indexer, a missing subelement gives null here and the list is left as it was.
        /// </summary>
        public string Value(int subelmNo)
        {
            AstSubElement subelm = SubElm(subelmNo);
            if (subelm == null)
            {
                return null;
            }
            return subelm.Value;
        }

        /// <summary>
        /// Subelements are visited in order until one returns false; the end visit runs either way.
        /// </summary>
        public override bool accept(IAstVisitor visitor, object data)
        {
            if (visitor.visitAstElementStart(this, data))
            {
                foreach (AstSubElement subelm in this.subelms)
                {
                    if (!subelm.accept(visitor, data))
                    {
                        break;
                    }
                }
            }

            return visitor.visitAstElementEnd(this, data);
        }
        public AstElement() : base() { }

        public AstElement(AstObject parent) : base(parent) { }

        /// <summary>
        /// The copy is parented to seg, not to this element's parent, so it can be put into another
        /// segment.
        /// </summary>
        public AstElement Copy(AstSegment seg)
        {
            AstElement result = new AstElement(seg);

            this.CopyContentTo(result);

            return result;
        }

        private void CopyContentTo(AstElement result)
        {
            result.Location = this.Location;
            result.MaxOccurs = this.MaxOccurs;
            result.MinOccurs = this.MinOccurs;

            // Each subelement's Copy gets the new element, so the copied children point to it and
            // not to this element.
            result.subelms = (from se in subelms select se.Copy(result)).ToList();

        }

    }
}
