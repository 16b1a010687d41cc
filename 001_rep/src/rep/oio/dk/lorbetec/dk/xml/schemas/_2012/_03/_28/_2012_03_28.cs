namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum ItemsChoiceType1 {
        
        Bold,
        
        Break,
        
        Center,
        
        FixedFont,
        
        Italic,
        
        Right,
        
        Space,
        
        Underline,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("MedicalSpecialityCode", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum MedicalSpecialityCodeType {
        
        ikkeklassificeret,
        
        intern_medicin_sygehus,
        
        geriatri,
        
        hepatologi,
        
        haematologi,
        
        infektionsmedicin,
        
        kardiologi,
        
        med_allergologi,
        
        med_endokrinologi,
        
        med_gastroenterologi,
        
        med_lungesygdomme,
        
        nefrologi,
        
        reumatologi,
        
        dermato_venerologi_sygehus,
        
        neurologi,
        
        onkologi,
        
        kirurgi_sygehus,
        
        karkirurgi,
        
        kir_gastroenterologi,
        
        plastikkirurgi,
        
        thoraxkirurgi,
        
        urologi,
        
        gynaekologi_obstetrik_sygehus,
        
        neurokirurgi,
        
        ortopaedisk_kirurgi_sygehus,
        
        oftalmologi,
        
        oto_rhino_laryngologi,
        
        hospitalsodontologi,
        
        psykiatri_sygehus,
        
        boerne_ungdomspsykiatri,
        
        klin_biokemi,
        
        klin_fys_nuklearmedicin,
        
        klin_immunologi,
        
        klin_mikrobiologi,
        
        klin_neurofysiologi,
        
        patologisk_anatomi,
        
        diagnostisk_radiologi,
        
        klin_farmakologi,
        
        klin_genetik,
        
        anaestesiologi_sygehus,
        
        arbejdsmedicin,
        
        almen_medicin,
        
        samfundsmedicin,
        
        almenlaege_laegevagt,
        
        oejenlaege,
        
        oere_naese_halslaege,
        
        anaestesiologi_praksis,
        
        roentgen_kbh,
        
        dermato_venerologi_praksis,
        
        roentgen,
        
        reumatologi_fysiurgi,
        
        gynaekologi_obstetrik_praksis,
        
        intern_medicin_praksis,
        
        kirurgi_praksis,
        
        klinisk_kemi,
        
        neuromedicin,
        
        ortopaedisk_kirurgi_praksis,
        
        [System.Xml.Serialization.XmlEnumAttribute("patologi ")]
        patologi,
        
        plastkirurgi,
        
        psykiatri_praksis,
        
        paediatri,
        
        boernepsykiatri,
        
        tropemedicin,
        
        tandlaege,
        
        fysioterapi,
        
        kiropraktor,
        
        briller,
        
        fodterapi,
        
        fodbehandlking,
        
        med_laboratorier,
        
        omegnslaboratorier,
        
        psykolog,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("ObjectCode", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum ObjectCodeType {
        
        tekstfil,
        
        billede,
        
        program,
        
        vektor_grafik,
        
        biosignaler,
        
        multimedie,
        
        proprietaert_indhold,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("ObjectExtensionCode", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum ObjectExtensionCodeType {
        
        pcx,
        
        tiff,
        
        jpeg,
        
        gif,
        
        bmp,
        
        png,
        
        mpg,
        
        dcm,
        
        scp,
        
        txt,
        
        rtf,
        
        doc,
        
        xls,
        
        wpd,
        
        exe,
        
        pdf,
        
        wav,
        
        avi,
        
        mid,
        
        rmi,
        
        com,
        
        zip,
        
        bin,
        
        inh,
        
        plo,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("RelationCode", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum RelationCodeType {
        
        uspec_paaroerende,
        
        mor,
        
        far,
        
        barn,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum SamplingDateTimeType {
        
        faktisk,
        
        oensket,
        
        [System.Xml.Serialization.XmlEnumAttribute("")]
        Item,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum SamplingLocationCode {
        
        rekvirenten,
        
        laboratoriet,
        
        patienten,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("TelephoneCode", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum TelephoneCodeType {
        
        privat,
        
        arbejde,
        
        mobil,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    public enum TelephoneSubscriberTelephoneSubscriberCode {
        
        mobil,
        
        arbejde,
        
        fastnet,
    }
}
