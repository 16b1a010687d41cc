namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FormattedTextType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class FormattedTextType : EmessageEntity<FormattedTextType> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private object[] itemsField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ItemsChoiceType1[] itemsElementNameField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<string> textField;

        [System.Xml.Serialization.XmlElementAttribute("Bold", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Break", typeof(Break), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Center", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("FixedFont", typeof(SimpleFormattedText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Italic", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Right", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Space", typeof(Space), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Underline", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object[] Items {
            get {
                if ((this.itemsField == null)) {
                    this.itemsField = new object[0];
                }
                return this.itemsField;
            }
            set {
                if ((this.itemsField != null)) {
                    if ((this.itemsField.Equals(value) != true)) {
                        this.itemsField = value;
                        this.OnPropertyChanged("Items");
                    }
                }
                else {
                    this.itemsField = value;
                    this.OnPropertyChanged("Items");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=1)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ItemsChoiceType1[] ItemsElementName {
            get {
                if ((this.itemsElementNameField == null)) {
                    this.itemsElementNameField = new ItemsChoiceType1[0];
                }
                return this.itemsElementNameField;
            }
            set {
                if ((this.itemsElementNameField != null)) {
                    if ((this.itemsElementNameField.Equals(value) != true)) {
                        this.itemsElementNameField = value;
                        this.OnPropertyChanged("ItemsElementName");
                    }
                }
                else {
                    this.itemsElementNameField = value;
                    this.OnPropertyChanged("ItemsElementName");
                }
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> Text {
            get {
                if ((this.textField == null)) {
                    this.textField = new System.Collections.Generic.List<string>();
                }
                return this.textField;
            }
            set {
                if ((this.textField != null)) {
                    if ((this.textField.Equals(value) != true)) {
                        this.textField = value;
                        this.OnPropertyChanged("Text");
                    }
                }
                else {
                    this.textField = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnalysisCompleteType))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("Analysis", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="AnalysisType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class AnalysisType : EmessageEntity<AnalysisType> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string analysisCodeField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private AnalysisCodeTypeType analysisCodeTypeField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string analysisCodeResponsibleField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AnalysisCode {
            get {
                return this.analysisCodeField;
            }
            set {
                if ((this.analysisCodeField != null)) {
                    if ((this.analysisCodeField.Equals(value) != true)) {
                        this.analysisCodeField = value;
                        this.OnPropertyChanged("AnalysisCode");
                    }
                }
                else {
                    this.analysisCodeField = value;
                    this.OnPropertyChanged("AnalysisCode");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AnalysisCodeTypeType AnalysisCodeType {
            get {
                return this.analysisCodeTypeField;
            }
            set {
                if ((this.analysisCodeTypeField.Equals(value) != true)) {
                    this.analysisCodeTypeField = value;
                    this.OnPropertyChanged("AnalysisCodeType");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AnalysisCodeResponsible {
            get {
                return this.analysisCodeResponsibleField;
            }
            set {
                if ((this.analysisCodeResponsibleField != null)) {
                    if ((this.analysisCodeResponsibleField.Equals(value) != true)) {
                        this.analysisCodeResponsibleField = value;
                        this.OnPropertyChanged("AnalysisCodeResponsible");
                    }
                }
                else {
                    this.analysisCodeResponsibleField = value;
                    this.OnPropertyChanged("AnalysisCodeResponsible");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AnalysisCompleteType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class AnalysisCompleteType : AnalysisType, System.ComponentModel.INotifyPropertyChanged {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string analysisShortNameField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private BreakableText analysisCompleteNameField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AnalysisShortName {
            get {
                return this.analysisShortNameField;
            }
            set {
                if ((this.analysisShortNameField != null)) {
                    if ((this.analysisShortNameField.Equals(value) != true)) {
                        this.analysisShortNameField = value;
                        this.OnPropertyChanged("AnalysisShortName");
                    }
                }
                else {
                    this.analysisShortNameField = value;
                    this.OnPropertyChanged("AnalysisShortName");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BreakableText AnalysisCompleteName {
            get {
                if ((this.analysisCompleteNameField == null)) {
                    this.analysisCompleteNameField = new BreakableText();
                }
                return this.analysisCompleteNameField;
            }
            set {
                if ((this.analysisCompleteNameField != null)) {
                    if ((this.analysisCompleteNameField.Equals(value) != true)) {
                        this.analysisCompleteNameField = value;
                        this.OnPropertyChanged("AnalysisCompleteName");
                    }
                }
                else {
                    this.analysisCompleteNameField = value;
                    this.OnPropertyChanged("AnalysisCompleteName");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("AnalysisMDSName", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="AnalysisMDSNameType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class AnalysisMDSNameType : EmessageEntity<AnalysisMDSNameType> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string examinationField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string materialField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string locationField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Examination {
            get {
                return this.examinationField;
            }
            set {
                if ((this.examinationField != null)) {
                    if ((this.examinationField.Equals(value) != true)) {
                        this.examinationField = value;
                        this.OnPropertyChanged("Examination");
                    }
                }
                else {
                    this.examinationField = value;
                    this.OnPropertyChanged("Examination");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Material {
            get {
                return this.materialField;
            }
            set {
                if ((this.materialField != null)) {
                    if ((this.materialField.Equals(value) != true)) {
                        this.materialField = value;
                        this.OnPropertyChanged("Material");
                    }
                }
                else {
                    this.materialField = value;
                    this.OnPropertyChanged("Material");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                if ((this.locationField != null)) {
                    if ((this.locationField.Equals(value) != true)) {
                        this.locationField = value;
                        this.OnPropertyChanged("Location");
                    }
                }
                else {
                    this.locationField = value;
                    this.OnPropertyChanged("Location");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="AnswerTo", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class AnswerTo : EmessageEntity<AnswerTo> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string eANIdentifierField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EANIdentifier {
            get {
                return this.eANIdentifierField;
            }
            set {
                if ((this.eANIdentifierField != null)) {
                    if ((this.eANIdentifierField.Equals(value) != true)) {
                        this.eANIdentifierField = value;
                        this.OnPropertyChanged("EANIdentifier");
                    }
                }
                else {
                    this.eANIdentifierField = value;
                    this.OnPropertyChanged("EANIdentifier");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("Contact", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContactType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class ContactType : EmessageEntity<ContactType> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string identifierField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private IdentifierCodeType identifierCodeField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string organisationNameField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string departmentNameField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string unitNameField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Identifier {
            get {
                return this.identifierField;
            }
            set {
                if ((this.identifierField != null)) {
                    if ((this.identifierField.Equals(value) != true)) {
                        this.identifierField = value;
                        this.OnPropertyChanged("Identifier");
                    }
                }
                else {
                    this.identifierField = value;
                    this.OnPropertyChanged("Identifier");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IdentifierCodeType IdentifierCode {
            get {
                return this.identifierCodeField;
            }
            set {
                if ((this.identifierCodeField.Equals(value) != true)) {
                    this.identifierCodeField = value;
                    this.OnPropertyChanged("IdentifierCode");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OrganisationName {
            get {
                return this.organisationNameField;
            }
            set {
                if ((this.organisationNameField != null)) {
                    if ((this.organisationNameField.Equals(value) != true)) {
                        this.organisationNameField = value;
                        this.OnPropertyChanged("OrganisationName");
                    }
                }
                else {
                    this.organisationNameField = value;
                    this.OnPropertyChanged("OrganisationName");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DepartmentName {
            get {
                return this.departmentNameField;
            }
            set {
                if ((this.departmentNameField != null)) {
                    if ((this.departmentNameField.Equals(value) != true)) {
                        this.departmentNameField = value;
                        this.OnPropertyChanged("DepartmentName");
                    }
                }
                else {
                    this.departmentNameField = value;
                    this.OnPropertyChanged("DepartmentName");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UnitName {
            get {
                return this.unitNameField;
            }
            set {
                if ((this.unitNameField != null)) {
                    if ((this.unitNameField.Equals(value) != true)) {
                        this.unitNameField = value;
                        this.OnPropertyChanged("UnitName");
                    }
                }
                else {
                    this.unitNameField = value;
                    this.OnPropertyChanged("UnitName");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="RequisitionGroup", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class RequisitionGroup : EmessageEntity<RequisitionGroup> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string identifierField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string identifierResponsibleField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string nameField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Identifier {
            get {
                return this.identifierField;
            }
            set {
                if ((this.identifierField != null)) {
                    if ((this.identifierField.Equals(value) != true)) {
                        this.identifierField = value;
                        this.OnPropertyChanged("Identifier");
                    }
                }
                else {
                    this.identifierField = value;
                    this.OnPropertyChanged("Identifier");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IdentifierResponsible {
            get {
                return this.identifierResponsibleField;
            }
            set {
                if ((this.identifierResponsibleField != null)) {
                    if ((this.identifierResponsibleField.Equals(value) != true)) {
                        this.identifierResponsibleField = value;
                        this.OnPropertyChanged("IdentifierResponsible");
                    }
                }
                else {
                    this.identifierResponsibleField = value;
                    this.OnPropertyChanged("IdentifierResponsible");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != null)) {
                    if ((this.nameField.Equals(value) != true)) {
                        this.nameField = value;
                        this.OnPropertyChanged("Name");
                    }
                }
                else {
                    this.nameField = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="TelephoneSubscriber", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class TelephoneSubscriber : EmessageEntity<TelephoneSubscriber> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string telephoneSubscriberIdentifierField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private TelephoneSubscriberTelephoneSubscriberCode telephoneSubscriberCodeField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TelephoneSubscriberIdentifier {
            get {
                return this.telephoneSubscriberIdentifierField;
            }
            set {
                if ((this.telephoneSubscriberIdentifierField != null)) {
                    if ((this.telephoneSubscriberIdentifierField.Equals(value) != true)) {
                        this.telephoneSubscriberIdentifierField = value;
                        this.OnPropertyChanged("TelephoneSubscriberIdentifier");
                    }
                }
                else {
                    this.telephoneSubscriberIdentifierField = value;
                    this.OnPropertyChanged("TelephoneSubscriberIdentifier");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelephoneSubscriberTelephoneSubscriberCode TelephoneSubscriberCode {
            get {
                return this.telephoneSubscriberCodeField;
            }
            set {
                if ((this.telephoneSubscriberCodeField.Equals(value) != true)) {
                    this.telephoneSubscriberCodeField = value;
                    this.OnPropertyChanged("TelephoneSubscriberCode");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="Reference", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class Reference : EmessageEntity<Reference> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string refDescriptionField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private object itemField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RefDescription {
            get {
                return this.refDescriptionField;
            }
            set {
                if ((this.refDescriptionField != null)) {
                    if ((this.refDescriptionField.Equals(value) != true)) {
                        this.refDescriptionField = value;
                        this.OnPropertyChanged("RefDescription");
                    }
                }
                else {
                    this.refDescriptionField = value;
                    this.OnPropertyChanged("RefDescription");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("BIN", typeof(ReferenceBIN), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("SUP", typeof(bool), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("URL", typeof(string), Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                if ((this.itemField != null)) {
                    if ((this.itemField.Equals(value) != true)) {
                        this.itemField = value;
                        this.OnPropertyChanged("Item");
                    }
                }
                else {
                    this.itemField = value;
                    this.OnPropertyChanged("Item");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReferenceBIN", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
public class ReferenceBIN : EmessageEntity<ReferenceBIN> {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string objectIdentifierField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ObjectCodeType objectCodeField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ObjectExtensionCodeType objectExtensionCodeField;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string originalObjectSizeField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectIdentifier {
            get {
                return this.objectIdentifierField;
            }
            set {
                if ((this.objectIdentifierField != null)) {
                    if ((this.objectIdentifierField.Equals(value) != true)) {
                        this.objectIdentifierField = value;
                        this.OnPropertyChanged("ObjectIdentifier");
                    }
                }
                else {
                    this.objectIdentifierField = value;
                    this.OnPropertyChanged("ObjectIdentifier");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectCodeType ObjectCode {
            get {
                return this.objectCodeField;
            }
            set {
                if ((this.objectCodeField.Equals(value) != true)) {
                    this.objectCodeField = value;
                    this.OnPropertyChanged("ObjectCode");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectExtensionCodeType ObjectExtensionCode {
            get {
                return this.objectExtensionCodeField;
            }
            set {
                if ((this.objectExtensionCodeField.Equals(value) != true)) {
                    this.objectExtensionCodeField = value;
                    this.OnPropertyChanged("ObjectExtensionCode");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=3)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OriginalObjectSize {
            get {
                return this.originalObjectSizeField;
            }
            set {
                if ((this.originalObjectSizeField != null)) {
                    if ((this.originalObjectSizeField.Equals(value) != true)) {
                        this.originalObjectSizeField = value;
                        this.OnPropertyChanged("OriginalObjectSize");
                    }
                }
                else {
                    this.originalObjectSizeField = value;
                    this.OnPropertyChanged("OriginalObjectSize");
                }
            }
        }
    }
}
