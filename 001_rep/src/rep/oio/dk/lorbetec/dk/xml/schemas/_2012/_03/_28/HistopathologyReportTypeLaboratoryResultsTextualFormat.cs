namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsTextualFormat", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HistopathologyReportTypeLaboratoryResultsTextualFormat : EmessageEntity<HistopathologyReportTypeLaboratoryResultsTextualFormat> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsTextualFormatMacroscopic macroscopicField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsTextualFormatMicroscopic microscopicField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsTextualFormatConclusion conclusionField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsTextualFormatHematology hematologyField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsTextualFormatComments commentsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportTypeLaboratoryResultsTextualFormatMacroscopic Macroscopic {
            get {
                if ((this.macroscopicField == null)) {
                    this.macroscopicField = new HistopathologyReportTypeLaboratoryResultsTextualFormatMacroscopic();
                }
                return this.macroscopicField;
            }
            set {
                if ((this.macroscopicField != null)) {
                    if ((this.macroscopicField.Equals(value) != true)) {
                        this.macroscopicField = value;
                        this.OnPropertyChanged("Macroscopic");
                    }
                }
                else {
                    this.macroscopicField = value;
                    this.OnPropertyChanged("Macroscopic");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportTypeLaboratoryResultsTextualFormatMicroscopic Microscopic {
            get {
                if ((this.microscopicField == null)) {
                    this.microscopicField = new HistopathologyReportTypeLaboratoryResultsTextualFormatMicroscopic();
                }
                return this.microscopicField;
            }
            set {
                if ((this.microscopicField != null)) {
                    if ((this.microscopicField.Equals(value) != true)) {
                        this.microscopicField = value;
                        this.OnPropertyChanged("Microscopic");
                    }
                }
                else {
                    this.microscopicField = value;
                    this.OnPropertyChanged("Microscopic");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportTypeLaboratoryResultsTextualFormatConclusion Conclusion {
            get {
                if ((this.conclusionField == null)) {
                    this.conclusionField = new HistopathologyReportTypeLaboratoryResultsTextualFormatConclusion();
                }
                return this.conclusionField;
            }
            set {
                if ((this.conclusionField != null)) {
                    if ((this.conclusionField.Equals(value) != true)) {
                        this.conclusionField = value;
                        this.OnPropertyChanged("Conclusion");
                    }
                }
                else {
                    this.conclusionField = value;
                    this.OnPropertyChanged("Conclusion");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportTypeLaboratoryResultsTextualFormatHematology Hematology {
            get {
                if ((this.hematologyField == null)) {
                    this.hematologyField = new HistopathologyReportTypeLaboratoryResultsTextualFormatHematology();
                }
                return this.hematologyField;
            }
            set {
                if ((this.hematologyField != null)) {
                    if ((this.hematologyField.Equals(value) != true)) {
                        this.hematologyField = value;
                        this.OnPropertyChanged("Hematology");
                    }
                }
                else {
                    this.hematologyField = value;
                    this.OnPropertyChanged("Hematology");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HistopathologyReportTypeLaboratoryResultsTextualFormatComments Comments {
            get {
                if ((this.commentsField == null)) {
                    this.commentsField = new HistopathologyReportTypeLaboratoryResultsTextualFormatComments();
                }
                return this.commentsField;
            }
            set {
                if ((this.commentsField != null)) {
                    if ((this.commentsField.Equals(value) != true)) {
                        this.commentsField = value;
                        this.OnPropertyChanged("Comments");
                    }
                }
                else {
                    this.commentsField = value;
                    this.OnPropertyChanged("Comments");
                }
            }
        }
    }
}
