/*
 * Base of every node in the tree, holding a source location, optional minimum and maximum
 * occurrence counts, and a link to the parent node. Subclasses supply accept, which drives the
 * visitor walk down from each node.
 */
using System;
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;
using dk.dalvilix.xmlediconverter.location;

namespace dk.dalvilix.xmlediconverter.EdiAst.Model
{
    public abstract class AstObject : IHasLocation
    {
        private Location location;
        /// <summary>
        /// Null means no bound was given; the parser fills both counts from the source XML element.
        /// </summary>
        private Nullable<int> maxOccurs = null;
        public Nullable<int> MaxOccurs
        {
            get
            {
                return maxOccurs;
            }
            set
            {
                maxOccurs = value;
            }
        }
        private Nullable<int> minOccurs = null;
        public Nullable<int> MinOccurs
        {
            get
            {
                return minOccurs;
            }
            set
            {
                minOccurs = value;
            }
        }

        /// <summary>
        /// A non-null value is stored as a new Location built from the given one; null clears the
        /// location.
        /// </summary>
        public ILocation Location
        {
            get
            {
                return this.location;
            }
            set
            {
                if (value == null)
                {
                    this.location = null;
                }
                else
                {
                    this.location = new Location(value);
                }
            }
        }


        private AstObject parent;

        /// <summary>
        /// Internal so that only code in this assembly can move a node under a new parent.
        /// </summary>
        internal AstObject Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }


        public AstObject() { }

        public AstObject(AstObject parent)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Returns the visitor's answer, which parent nodes use to decide whether to visit later
        /// siblings.
        /// </summary>
        public abstract bool  accept(IAstVisitor visitor, object data);
    }
}
