namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResults", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class HistopathologyReportTypeLaboratoryResults : EmessageEntity<HistopathologyReportTypeLaboratoryResults> {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsGeneralResultInformation generalResultInformationField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsCodedFormat codedFormatField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsTableFormat tableFormatField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private HistopathologyReportTypeLaboratoryResultsTextualFormat textualFormatField;
        
        [XmlElement(Order=0)]
        [DataMember()]
        public HistopathologyReportTypeLaboratoryResultsGeneralResultInformation GeneralResultInformation {
            get {
                if ((this.generalResultInformationField == null)) {
                    this.generalResultInformationField = new HistopathologyReportTypeLaboratoryResultsGeneralResultInformation();
                }
                return this.generalResultInformationField;
            }
            set {
                if ((this.generalResultInformationField != null)) {
                    if ((this.generalResultInformationField.Equals(value) != true)) {
                        this.generalResultInformationField = value;
                        this.OnPropertyChanged("GeneralResultInformation");
                    }
                }
                else {
                    this.generalResultInformationField = value;
                    this.OnPropertyChanged("GeneralResultInformation");
                }
            }
        }
        
        [XmlElement(Order=1)]
        [DataMember()]
        public HistopathologyReportTypeLaboratoryResultsCodedFormat CodedFormat {
            get {
                if ((this.codedFormatField == null)) {
                    this.codedFormatField = new HistopathologyReportTypeLaboratoryResultsCodedFormat();
                }
                return this.codedFormatField;
            }
            set {
                if ((this.codedFormatField != null)) {
                    if ((this.codedFormatField.Equals(value) != true)) {
                        this.codedFormatField = value;
                        this.OnPropertyChanged("CodedFormat");
                    }
                }
                else {
                    this.codedFormatField = value;
                    this.OnPropertyChanged("CodedFormat");
                }
            }
        }
        
        [XmlElement(Order=2)]
        [DataMember()]
        public HistopathologyReportTypeLaboratoryResultsTableFormat TableFormat {
            get {
                if ((this.tableFormatField == null)) {
                    this.tableFormatField = new HistopathologyReportTypeLaboratoryResultsTableFormat();
                }
                return this.tableFormatField;
            }
            set {
                if ((this.tableFormatField != null)) {
                    if ((this.tableFormatField.Equals(value) != true)) {
                        this.tableFormatField = value;
                        this.OnPropertyChanged("TableFormat");
                    }
                }
                else {
                    this.tableFormatField = value;
                    this.OnPropertyChanged("TableFormat");
                }
            }
        }
        
        [XmlElement(Order=3)]
        [DataMember()]
        public HistopathologyReportTypeLaboratoryResultsTextualFormat TextualFormat {
            get {
                if ((this.textualFormatField == null)) {
                    this.textualFormatField = new HistopathologyReportTypeLaboratoryResultsTextualFormat();
                }
                return this.textualFormatField;
            }
            set {
                if ((this.textualFormatField != null)) {
                    if ((this.textualFormatField.Equals(value) != true)) {
                        this.textualFormatField = value;
                        this.OnPropertyChanged("TextualFormat");
                    }
                }
                else {
                    this.textualFormatField = value;
                    this.OnPropertyChanged("TextualFormat");
                }
            }
        }
    }
}
