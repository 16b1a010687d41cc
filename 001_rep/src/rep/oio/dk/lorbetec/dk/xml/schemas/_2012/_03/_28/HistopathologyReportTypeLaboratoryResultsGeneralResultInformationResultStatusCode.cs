namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public enum HistopathologyReportTypeLaboratoryResultsGeneralResultInformationResultStatusCode {
        
        /// <remarks/>
        proeve_modtaget,
        
        /// <remarks/>
        svar_midlertidigt,
        
        /// <remarks/>
        svar_endeligt,
        
        /// <remarks/>
        svar_rettet,
    }
}
