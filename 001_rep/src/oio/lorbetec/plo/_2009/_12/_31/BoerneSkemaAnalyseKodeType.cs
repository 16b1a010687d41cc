namespace oio.lorbetec.plo._2009._12._31 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public enum BoerneSkemaAnalyseKodeType {
        
        /// <remarks/>
        vaegt,
        
        /// <remarks/>
        hoejde,
        
        /// <remarks/>
        homf,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("syn.h")]
        synh,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("syn.v")]
        synv,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("hoer.h")]
        hoerh,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("hoer.v")]
        hoerv,
        
        /// <remarks/>
        apgar,
    }
}
