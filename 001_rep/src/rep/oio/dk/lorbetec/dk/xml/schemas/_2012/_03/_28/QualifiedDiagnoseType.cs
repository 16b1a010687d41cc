namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="QualifiedDiagnoseType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class QualifiedDiagnoseType : EmessageEntity<QualifiedDiagnoseType> {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string diagnoseCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private DiagnoseTypeCodeType diagnoseTypeCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string diagnoseTextField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DiagnoseCode {
            get {
                return this.diagnoseCodeField;
            }
            set {
                if ((this.diagnoseCodeField == null) || (this.diagnoseCodeField.Equals(value) != true)) {
                    this.diagnoseCodeField = value;
                    this.OnPropertyChanged("DiagnoseCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DiagnoseTypeCodeType DiagnoseTypeCode {
            get {
                return this.diagnoseTypeCodeField;
            }
            set {
                if ((this.diagnoseTypeCodeField.Equals(value) != true)) {
                    this.diagnoseTypeCodeField = value;
                    this.OnPropertyChanged("DiagnoseTypeCode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DiagnoseText {
            get {
                return this.diagnoseTextField;
            }
            set {
                if ((this.diagnoseTextField == null) || (this.diagnoseTextField.Equals(value) != true)) {
                    this.diagnoseTextField = value;
                    this.OnPropertyChanged("DiagnoseText");
                }
            }
        }
    }
}
