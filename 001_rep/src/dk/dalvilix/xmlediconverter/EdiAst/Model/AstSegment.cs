/*
 * Segment and segment-group nodes of an EDI syntax tree. A segment owns an ordered list of
 * elements; a group is also a segment and additionally owns child segments, which may be groups
 * themselves. A visit runs start hook, elements, end hook, and a group wraps that in its own start
 * and end hooks followed by its children. Copy builds a deep copy under a new parent, and virtual
 * dispatch keeps nested groups as groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;

namespace dk.dalvilix.xmlediconverter.EdiAst.Model
{
    public class AstSegment : AstObject
    {
        private string name;
        private bool isBinary;
        private List<AstElement> elms = new List<AstElement>();


        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public AstSegment() { }
        public AstSegment(string name) { this.name = name; }
        public AstSegment(AstObject parent) : base(parent) {}
        public AstSegment(string name, AstObject parent) : base(parent) { this.name = name; }

        public bool IsBinary
        {
            get { return isBinary; }
            set { isBinary = value; }
        }

        internal List<AstElement> Elms
        {
            get { return elms; }
            set { elms = value; } // Used only for copy!
        }
        public AstElement Elm(int elmNo)
        {
            return Elm(elmNo, false);
        }
        /// <summary>
        /// With create set, the list is padded with empty elements up to elmNo. For example, a
        /// segment holding 2 elements given Elm(4, true) adds 3 and returns index 4. A negative
        /// index adds nothing and returns null.
        /// </summary>
        public AstElement Elm(int elmNo, bool create)
        {
            if (create) {
                for (int i = elms.Count; i <= elmNo; i++) {
                    elms.Add(new AstElement(this));
                }
            }
            if (0 > elmNo || elmNo >= elms.Count) {
                return null;
            }
            return elms[elmNo];
        }

        /// <summary>
        /// Reading through the indexer always creates, so seg[3] on a shorter segment grows it.
        /// </summary>
        public AstElement this[int elmNo]
        {
            get { return Elm(elmNo, true); }
        }

        /// <summary>
        /// Uses the non-creating lookup, so asking for a missing element returns null without
        /// changing the segment.
        /// </summary>
        public string Value(int elmNo, int subelmNo)
        {
            AstElement elm = Elm(elmNo);
            if (elm != null) {
                return elm.Value(subelmNo);
            }
            return null;
        }
        public override bool accept(IAstVisitor visitor, object data)
        {
            return acceptAsSegment(visitor, data);
        }

        /// <summary>
        /// A false start hook skips the elements, and a false from an element stops the remaining
        /// ones. The end hook runs in every case, and its return value is the result.
        /// </summary>
        public bool acceptAsSegment(IAstVisitor visitor, object data)
        {
            if (visitor.visitAstSegmentStart(this, data)) {
                foreach (AstElement elm in elms) {
                    if (!elm.accept(visitor, data)) {
                      break;
                    }
                }
            }
            return visitor.visitAstSegmentEnd(this, data);
        }

        public virtual AstSegment Copy(AstSegmentGroup parent)
        {
            AstSegment res = new AstSegment(Name, parent);
            CopyContentTo(res);
            return res;
        }

        private void CopyContentTo(AstSegment result)
        {
            result.MaxOccurs = MaxOccurs;
            result.MinOccurs = MinOccurs;
            result.Location = Location;
            result.IsBinary = IsBinary;
            // Each element is copied with the new segment as parent, so the copy shares no element
            // objects with the source.
            result.Elms = Elms.Select(e => e.Copy(result)).ToList();
        }
    }

    public class AstSegmentGroup : AstSegment
    {
        private bool isHidden;
        private List<AstSegment> segs = new List<AstSegment>();

        public AstSegmentGroup() { }
        public AstSegmentGroup(AstObject parent) : base(parent) { }
        public AstSegmentGroup(string name) : base(name) { }
        public AstSegmentGroup(string name, AstObject parent) : base(name, parent) { }

        public bool IsHidden
        {
            get { return isHidden; }
            set { isHidden = value; }
        }

        internal List<AstSegment> Segs
        {
            get { return segs; }
            set { segs = value; }
        }
        public override bool accept(IAstVisitor visitor, object data)
        {
            return acceptAsSegmentGroup(visitor, data);
        }

        /// <summary>
        /// Order: group start, then the group's own segment part (start, elements, end), then child
        /// segments only if the segment part returned true. The group end hook always runs and
        /// decides the result.
        /// </summary>
        public bool acceptAsSegmentGroup(IAstVisitor visitor, object data)
        {
            if (visitor.visitAstSegmentGroupStart(this, data)) {
                if (acceptAsSegment(visitor, data)) {
                    acceptAsSegmentOwner(visitor, data);
                }
            }
            return visitor.visitAstSegmentGroupEnd(this, data);
        }
        /// <summary>
        /// Stops at the first child segment whose accept returns false, so later siblings are not
        /// visited.
        /// </summary>
        public bool acceptAsSegmentOwner(IAstVisitor visitor, object data)
        {
            foreach (AstSegment seg in segs) {
                if (!seg.accept(visitor, data)) {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Overriding Copy makes Segs.Select(s =&gt; s.Copy(result)) rebuild child groups as
        /// AstSegmentGroup, with their hidden flag and children.
        /// </summary>
        public override AstSegment Copy(AstSegmentGroup parent)
        {
            AstSegmentGroup res = new AstSegmentGroup(Name, parent);
            CopyContentTo(res);
            return res;
        }
        /// <summary>
        /// Base CopyContentTo is private and not called here, so every field of AstSegment is
        /// copied again in this method; a new field on AstSegment must be added in both places.
        /// </summary>
        private void CopyContentTo(AstSegmentGroup result)
        {
            result.isHidden = this.isHidden;
            result.MaxOccurs = MaxOccurs;
            result.MinOccurs = MinOccurs;
            result.Location = Location;
            result.IsBinary = IsBinary;
            result.Elms = Elms.Select(e => e.Copy(result)).ToList();
            result.Segs = Segs.Select(s => s.Copy(result)).ToList();
        }
    }
}
