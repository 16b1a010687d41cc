namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyResult", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyResult : EmessageEntity<HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyResult> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string cellTypeField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string marrowField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string peripheralField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CellType {
            get {
                return this.cellTypeField;
            }
            set {
                if ((this.cellTypeField != null)) {
                    if ((this.cellTypeField.Equals(value) != true)) {
                        this.cellTypeField = value;
                        this.OnPropertyChanged("CellType");
                    }
                }
                else {
                    this.cellTypeField = value;
                    this.OnPropertyChanged("CellType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Marrow {
            get {
                return this.marrowField;
            }
            set {
                if ((this.marrowField != null)) {
                    if ((this.marrowField.Equals(value) != true)) {
                        this.marrowField = value;
                        this.OnPropertyChanged("Marrow");
                    }
                }
                else {
                    this.marrowField = value;
                    this.OnPropertyChanged("Marrow");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Peripheral {
            get {
                return this.peripheralField;
            }
            set {
                if ((this.peripheralField != null)) {
                    if ((this.peripheralField.Equals(value) != true)) {
                        this.peripheralField = value;
                        this.OnPropertyChanged("Peripheral");
                    }
                }
                else {
                    this.peripheralField = value;
                    this.OnPropertyChanged("Peripheral");
                }
            }
        }
    }
}
