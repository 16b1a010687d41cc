/*
 * A typed list of AST nodes that visits its items in order. It stops at the first item whose
 * accept returns false and returns false, and returns true when every item accepts or the list is
 * empty.
 */
using System.Collections.Generic;
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;

namespace dk.dalvilix.xmlediconverter.EdiAst.Model
{
    public class AstObjectList<T> : AstObject where T : AstObject
    {
        private List<T> list = new List<T>();
        public override bool accept(IAstVisitor visitor, object data)
        {
            foreach (var obj in list) {
                if (!obj.accept(visitor, data)) {
                    return false;
                }
            }
            return true;
        }
    }
}
