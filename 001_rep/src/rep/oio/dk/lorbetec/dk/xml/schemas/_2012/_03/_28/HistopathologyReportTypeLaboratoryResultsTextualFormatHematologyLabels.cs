namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyLabels", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyLabels : EmessageEntity<HistopathologyReportTypeLaboratoryResultsTextualFormatHematologyLabels> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string cellTypesField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string marrowField;
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string peripheralField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CellTypes {
            get {
                return this.cellTypesField;
            }
            set {
                if ((this.cellTypesField != null)) {
                    if ((this.cellTypesField.Equals(value) != true)) {
                        this.cellTypesField = value;
                        this.OnPropertyChanged("CellTypes");
                    }
                }
                else {
                    this.cellTypesField = value;
                    this.OnPropertyChanged("CellTypes");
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
