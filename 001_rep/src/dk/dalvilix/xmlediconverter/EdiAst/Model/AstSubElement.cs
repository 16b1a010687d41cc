/*
 * A leaf of the syntax tree holding one string value, a base64 flag and a list of formatted texts.
 * Visiting it is a single visitAstSubElement call, and Copy builds a new instance under a given
 * element parent, taking over the value and base64 flag.
 */
using System;
using System.Collections.Generic;
using static dk.dalvilix.xmlediparser.Edi.EdiUtils;
using dk.dalvilix.xmlediconverter.EdiAst.Visitor;

namespace dk.dalvilix.xmlediconverter.EdiAst.Model
{
    public class AstSubElement : AstObject
    {
        private List<FormattedText> formattedTexts;
        private String value;
        private bool isBase64;

        public List<FormattedText> FormattedTexts
        {
            get { return formattedTexts; }
            set { formattedTexts = value; }
        }

        public String Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public bool IsBase64
        {
            get { return isBase64; }
            set { isBase64 = value; }
        }

        public override bool accept(IAstVisitor visitor, object data)
        {
            // The visitor's answer is passed straight up, so a false here ends the enclosing
            // element's sub-element loop.
            return visitor.visitAstSubElement(this, data);
        }

        public AstSubElement() { }
        public AstSubElement(AstObject parent) : base(parent) { }

        public AstSubElement Copy(AstElement parent)
        {
            AstSubElement res = new AstSubElement(parent);
            CopyContentTo(res);
            return res;
        }

        private void CopyContentTo(AstSubElement result)
        {
            result.value = value;
            result.isBase64 = isBase64;
        }
    }
}
