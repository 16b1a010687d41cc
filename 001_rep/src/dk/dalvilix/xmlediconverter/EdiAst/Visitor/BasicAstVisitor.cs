/*
 * Implements IAstVisitor with every start, end and sub-element callback doing nothing but
 * returning true. A visitor such as AstXFTX2FTXVisitor can therefore override only what it needs.
 * That visitor returns false from visitAstSegmentGroupStart because it walks a group's children
 * itself.
 */
using dk.dalvilix.xmlediconverter.EdiAst.Model;

namespace dk.dalvilix.xmlediconverter.EdiAst.Visitor {
  /// <summary>
  /// Every callback returns true and does nothing else, so subclasses override only the callbacks
  /// they need.
  /// </summary>
  public class BasicAstVisitor : IAstVisitor {
    public virtual bool visitAstEdifactStart(AstEdifact astObject, object data) {
      return true;
    }
    public virtual bool visitAstEdifactEnd(AstEdifact astObject, object data) {
      return true;
    }
    public virtual bool visitAstBrevStart(AstBrev astObject, object data) {
      return true;
    }
    public virtual bool visitAstBrevEnd(AstBrev astObject, object data) {
      return true;
    }
    public virtual bool visitAstBrevIndholdStart(AstBrevIndhold astObject, object data) {
      return true;
    }
    public virtual bool visitAstBrevIndholdEnd(AstBrevIndhold astObject, object data) {
      return true;
    }
    public virtual bool visitAstSegmentGroupStart(AstSegmentGroup astObject, object data) {
      return true;
    }
    public virtual bool visitAstSegmentGroupEnd(AstSegmentGroup astObject, object data) {
      return true;
    }
    public virtual bool visitAstSegmentStart(AstSegment astObject, object data) {
      return true;
    }
    public virtual bool visitAstSegmentEnd(AstSegment astObject, object data) {
      return true;
    }
    public virtual bool visitAstElementStart(AstElement astObject, object data) {
      return true;
    }
    public virtual bool visitAstElementEnd(AstElement astObject, object data) {
      return true;
    }
    public virtual bool visitAstSubElement(AstSubElement astObject, object data) {
      return true;
    }
  }
}
