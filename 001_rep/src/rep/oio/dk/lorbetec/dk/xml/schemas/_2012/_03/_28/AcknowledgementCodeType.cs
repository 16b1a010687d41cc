namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public enum AcknowledgementCodeType {
        
        /// <remarks/>
        minuspositivkvitt,
        
        /// <remarks/>
        pluspositivkvitt,
    }
}
