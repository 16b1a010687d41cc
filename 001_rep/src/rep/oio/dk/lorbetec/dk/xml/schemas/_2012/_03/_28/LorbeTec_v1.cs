namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	[System.Runtime.Serialization.DataContract(Name = "HistopathologyReportReceiverType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	public class HistopathologyReportReceiverType : EmessageEntity<HistopathologyReportReceiverType>
	{

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string eANIdentifierField;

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

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string streetNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string suburbNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string districtNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string postCodeIdentifierField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private HistopathologyReportReceiverTypePhysician physicianField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
		[System.Runtime.Serialization.DataMember()]
		public string EANIdentifier
		{
			get
			{
				return this.eANIdentifierField;
			}
			set
			{
				if (this.eANIdentifierField != null)
				{
					if ((this.eANIdentifierField.Equals(value) != true))
					{
						this.eANIdentifierField = value;
						this.OnPropertyChanged("EANIdentifier");
					}
				}
				else
				{
					this.eANIdentifierField = value;
					this.OnPropertyChanged("EANIdentifier");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 1)]
		[System.Runtime.Serialization.DataMember()]
		public string Identifier
		{
			get
			{
				return this.identifierField;
			}
			set
			{
				if (this.identifierField != null)
				{
					if ((this.identifierField.Equals(value) != true))
					{
						this.identifierField = value;
						this.OnPropertyChanged("Identifier");
					}
				}
				else
				{
					this.identifierField = value;
					this.OnPropertyChanged("Identifier");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 2)]
		[System.Runtime.Serialization.DataMember()]
		public IdentifierCodeType IdentifierCode
		{
			get
			{
				return this.identifierCodeField;
			}
			set
			{
				if ((this.identifierCodeField.Equals(value) != true))
				{
					this.identifierCodeField = value;
					this.OnPropertyChanged("IdentifierCode");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 3)]
		[System.Runtime.Serialization.DataMember()]
		public string OrganisationName
		{
			get
			{
				return this.organisationNameField;
			}
			set
			{
				if (this.organisationNameField != null)
				{
					if ((this.organisationNameField.Equals(value) != true))
					{
						this.organisationNameField = value;
						this.OnPropertyChanged("OrganisationName");
					}
				}
				else
				{
					this.organisationNameField = value;
					this.OnPropertyChanged("OrganisationName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 4)]
		[System.Runtime.Serialization.DataMember()]
		public string DepartmentName
		{
			get
			{
				return this.departmentNameField;
			}
			set
			{
				if (this.departmentNameField != null)
				{
					if ((this.departmentNameField.Equals(value) != true))
					{
						this.departmentNameField = value;
						this.OnPropertyChanged("DepartmentName");
					}
				}
				else
				{
					this.departmentNameField = value;
					this.OnPropertyChanged("DepartmentName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 5)]
		[System.Runtime.Serialization.DataMember()]
		public string UnitName
		{
			get
			{
				return this.unitNameField;
			}
			set
			{
				if (this.unitNameField != null)
				{
					if ((this.unitNameField.Equals(value) != true))
					{
						this.unitNameField = value;
						this.OnPropertyChanged("UnitName");
					}
				}
				else
				{
					this.unitNameField = value;
					this.OnPropertyChanged("UnitName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 6)]
		[System.Runtime.Serialization.DataMember()]
		public string StreetName
		{
			get
			{
				return this.streetNameField;
			}
			set
			{
				if (this.streetNameField != null)
				{
					if ((this.streetNameField.Equals(value) != true))
					{
						this.streetNameField = value;
						this.OnPropertyChanged("StreetName");
					}
				}
				else
				{
					this.streetNameField = value;
					this.OnPropertyChanged("StreetName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 7)]
		[System.Runtime.Serialization.DataMember()]
		public string SuburbName
		{
			get
			{
				return this.suburbNameField;
			}
			set
			{
				if (this.suburbNameField != null)
				{
					if ((this.suburbNameField.Equals(value) != true))
					{
						this.suburbNameField = value;
						this.OnPropertyChanged("SuburbName");
					}
				}
				else
				{
					this.suburbNameField = value;
					this.OnPropertyChanged("SuburbName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 8)]
		[System.Runtime.Serialization.DataMember()]
		public string DistrictName
		{
			get
			{
				return this.districtNameField;
			}
			set
			{
				if (this.districtNameField != null)
				{
					if ((this.districtNameField.Equals(value) != true))
					{
						this.districtNameField = value;
						this.OnPropertyChanged("DistrictName");
					}
				}
				else
				{
					this.districtNameField = value;
					this.OnPropertyChanged("DistrictName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 9)]
		[System.Runtime.Serialization.DataMember()]
		public string PostCodeIdentifier
		{
			get
			{
				return this.postCodeIdentifierField;
			}
			set
			{
				if (this.postCodeIdentifierField != null)
				{
					if ((this.postCodeIdentifierField.Equals(value) != true))
					{
						this.postCodeIdentifierField = value;
						this.OnPropertyChanged("PostCodeIdentifier");
					}
				}
				else
				{
					this.postCodeIdentifierField = value;
					this.OnPropertyChanged("PostCodeIdentifier");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 10)]
		[System.Runtime.Serialization.DataMember()]
		public HistopathologyReportReceiverTypePhysician Physician
		{
			get
			{
				if ((this.physicianField == null))
				{
					this.physicianField = new HistopathologyReportReceiverTypePhysician();
				}
				return this.physicianField;
			}
			set
			{
				if (this.physicianField != null)
				{
					if ((this.physicianField.Equals(value) != true))
					{
						this.physicianField = value;
						this.OnPropertyChanged("Physician");
					}
				}
				else
				{
					this.physicianField = value;
					this.OnPropertyChanged("Physician");
				}
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	[System.Runtime.Serialization.DataContract(Name = "HistopathologyReportReceiverTypePhysician", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	public class HistopathologyReportReceiverTypePhysician : EmessageEntity<HistopathologyReportReceiverTypePhysician>
	{

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string personInitialsField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
		[System.Runtime.Serialization.DataMember()]
		public string PersonInitials
		{
			get
			{
				return this.personInitialsField;
			}
			set
			{
				if (this.personInitialsField != null)
				{
					if ((this.personInitialsField.Equals(value) != true))
					{
						this.personInitialsField = value;
						this.OnPropertyChanged("PersonInitials");
					}
				}
				else
				{
					this.personInitialsField = value;
					this.OnPropertyChanged("PersonInitials");
				}
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	[System.Runtime.Serialization.DataContract(Name = "HistopathologyReportCCReceiverType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	public class HistopathologyReportCCReceiverType : EmessageEntity<HistopathologyReportCCReceiverType>
	{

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

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private HistopathologyReportCCReceiverTypePhysician physicianField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
		[System.Runtime.Serialization.DataMember()]
		public string Identifier
		{
			get
			{
				return this.identifierField;
			}
			set
			{
				if (this.identifierField != null)
				{
					if ((this.identifierField.Equals(value) != true))
					{
						this.identifierField = value;
						this.OnPropertyChanged("Identifier");
					}
				}
				else
				{
					this.identifierField = value;
					this.OnPropertyChanged("Identifier");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 1)]
		[System.Runtime.Serialization.DataMember()]
		public IdentifierCodeType IdentifierCode
		{
			get
			{
				return this.identifierCodeField;
			}
			set
			{
				if ((this.identifierCodeField.Equals(value) != true))
				{
					this.identifierCodeField = value;
					this.OnPropertyChanged("IdentifierCode");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 2)]
		[System.Runtime.Serialization.DataMember()]
		public string OrganisationName
		{
			get
			{
				return this.organisationNameField;
			}
			set
			{
				if (this.organisationNameField != null)
				{
					if ((this.organisationNameField.Equals(value) != true))
					{
						this.organisationNameField = value;
						this.OnPropertyChanged("OrganisationName");
					}
				}
				else
				{
					this.organisationNameField = value;
					this.OnPropertyChanged("OrganisationName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 3)]
		[System.Runtime.Serialization.DataMember()]
		public string DepartmentName
		{
			get
			{
				return this.departmentNameField;
			}
			set
			{
				if (this.departmentNameField != null)
				{
					if ((this.departmentNameField.Equals(value) != true))
					{
						this.departmentNameField = value;
						this.OnPropertyChanged("DepartmentName");
					}
				}
				else
				{
					this.departmentNameField = value;
					this.OnPropertyChanged("DepartmentName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 4)]
		[System.Runtime.Serialization.DataMember()]
		public string UnitName
		{
			get
			{
				return this.unitNameField;
			}
			set
			{
				if (this.unitNameField != null)
				{
					if ((this.unitNameField.Equals(value) != true))
					{
						this.unitNameField = value;
						this.OnPropertyChanged("UnitName");
					}
				}
				else
				{
					this.unitNameField = value;
					this.OnPropertyChanged("UnitName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 5)]
		[System.Runtime.Serialization.DataMember()]
		public HistopathologyReportCCReceiverTypePhysician Physician
		{
			get
			{
				if ((this.physicianField == null))
				{
					this.physicianField = new HistopathologyReportCCReceiverTypePhysician();
				}
				return this.physicianField;
			}
			set
			{
				if (this.physicianField != null)
				{
					if ((this.physicianField.Equals(value) != true))
					{
						this.physicianField = value;
						this.OnPropertyChanged("Physician");
					}
				}
				else
				{
					this.physicianField = value;
					this.OnPropertyChanged("Physician");
				}
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	[System.Runtime.Serialization.DataContract(Name = "HistopathologyReportCCReceiverTypePhysician", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	public class HistopathologyReportCCReceiverTypePhysician : EmessageEntity<HistopathologyReportCCReceiverTypePhysician>
	{

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string personInitialsField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
		[System.Runtime.Serialization.DataMember()]
		public string PersonInitials
		{
			get
			{
				return this.personInitialsField;
			}
			set
			{
				if (this.personInitialsField != null)
				{
					if ((this.personInitialsField.Equals(value) != true))
					{
						this.personInitialsField = value;
						this.OnPropertyChanged("PersonInitials");
					}
				}
				else
				{
					this.personInitialsField = value;
					this.OnPropertyChanged("PersonInitials");
				}
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	[System.Runtime.Serialization.DataContract(Name = "HistopathologyReportPatientType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	public class HistopathologyReportPatientType : EmessageEntity<HistopathologyReportPatientType>
	{

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string itemField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private ItemChoiceType1 itemElementNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string personSurnameNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string personGivenNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string streetNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string suburbNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string districtNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string postCodeIdentifierField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private int municipalityIdField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool municipalityIdFieldSpecified;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string municipalityNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private HistopathologyReportPatientTypeConsent consentField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("AlternativeIdentifier", typeof(string), Order = 0)]
		[System.Xml.Serialization.XmlElementAttribute("CivilRegistrationNumber", typeof(string), Order = 0)]
		[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
		[System.Runtime.Serialization.DataMember()]
		public string Item
		{
			get
			{
				return this.itemField;
			}
			set
			{
				if (this.itemField != null)
				{
					if ((this.itemField.Equals(value) != true))
					{
						this.itemField = value;
						this.OnPropertyChanged("Item");
					}
				}
				else
				{
					this.itemField = value;
					this.OnPropertyChanged("Item");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 1)]
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Runtime.Serialization.DataMember()]
		public ItemChoiceType1 ItemElementName
		{
			get
			{
				return this.itemElementNameField;
			}
			set
			{
				if ((this.itemElementNameField.Equals(value) != true))
				{
					this.itemElementNameField = value;
					this.OnPropertyChanged("ItemElementName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 2)]
		[System.Runtime.Serialization.DataMember()]
		public string PersonSurnameName
		{
			get
			{
				return this.personSurnameNameField;
			}
			set
			{
				if (this.personSurnameNameField != null)
				{
					if ((this.personSurnameNameField.Equals(value) != true))
					{
						this.personSurnameNameField = value;
						this.OnPropertyChanged("PersonSurnameName");
					}
				}
				else
				{
					this.personSurnameNameField = value;
					this.OnPropertyChanged("PersonSurnameName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 3)]
		[System.Runtime.Serialization.DataMember()]
		public string PersonGivenName
		{
			get
			{
				return this.personGivenNameField;
			}
			set
			{
				if (this.personGivenNameField != null)
				{
					if ((this.personGivenNameField.Equals(value) != true))
					{
						this.personGivenNameField = value;
						this.OnPropertyChanged("PersonGivenName");
					}
				}
				else
				{
					this.personGivenNameField = value;
					this.OnPropertyChanged("PersonGivenName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 4)]
		[System.Runtime.Serialization.DataMember()]
		public string StreetName
		{
			get
			{
				return this.streetNameField;
			}
			set
			{
				if (this.streetNameField != null)
				{
					if ((this.streetNameField.Equals(value) != true))
					{
						this.streetNameField = value;
						this.OnPropertyChanged("StreetName");
					}
				}
				else
				{
					this.streetNameField = value;
					this.OnPropertyChanged("StreetName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 5)]
		[System.Runtime.Serialization.DataMember()]
		public string SuburbName
		{
			get
			{
				return this.suburbNameField;
			}
			set
			{
				if (this.suburbNameField != null)
				{
					if ((this.suburbNameField.Equals(value) != true))
					{
						this.suburbNameField = value;
						this.OnPropertyChanged("SuburbName");
					}
				}
				else
				{
					this.suburbNameField = value;
					this.OnPropertyChanged("SuburbName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 6)]
		[System.Runtime.Serialization.DataMember()]
		public string DistrictName
		{
			get
			{
				return this.districtNameField;
			}
			set
			{
				if (this.districtNameField != null)
				{
					if ((this.districtNameField.Equals(value) != true))
					{
						this.districtNameField = value;
						this.OnPropertyChanged("DistrictName");
					}
				}
				else
				{
					this.districtNameField = value;
					this.OnPropertyChanged("DistrictName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 7)]
		[System.Runtime.Serialization.DataMember()]
		public string PostCodeIdentifier
		{
			get
			{
				return this.postCodeIdentifierField;
			}
			set
			{
				if (this.postCodeIdentifierField != null)
				{
					if ((this.postCodeIdentifierField.Equals(value) != true))
					{
						this.postCodeIdentifierField = value;
						this.OnPropertyChanged("PostCodeIdentifier");
					}
				}
				else
				{
					this.postCodeIdentifierField = value;
					this.OnPropertyChanged("PostCodeIdentifier");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 8)]
		[System.Runtime.Serialization.DataMember()]
		public int MunicipalityId
		{
			get
			{
				return this.municipalityIdField;
			}
			set
			{
				if ((this.municipalityIdField.Equals(value) != true))
				{
					this.municipalityIdField = value;
					this.OnPropertyChanged("MunicipalityId");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Runtime.Serialization.DataMember()]
		public bool MunicipalityIdSpecified
		{
			get
			{
				return this.municipalityIdFieldSpecified;
			}
			set
			{
				if ((this.municipalityIdFieldSpecified.Equals(value) != true))
				{
					this.municipalityIdFieldSpecified = value;
					this.OnPropertyChanged("MunicipalityIdSpecified");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 9)]
		[System.Runtime.Serialization.DataMember()]
		public string MunicipalityName
		{
			get
			{
				return this.municipalityNameField;
			}
			set
			{
				if (this.municipalityNameField != null)
				{
					if ((this.municipalityNameField.Equals(value) != true))
					{
						this.municipalityNameField = value;
						this.OnPropertyChanged("MunicipalityName");
					}
				}
				else
				{
					this.municipalityNameField = value;
					this.OnPropertyChanged("MunicipalityName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 10)]
		[System.Runtime.Serialization.DataMember()]
		public HistopathologyReportPatientTypeConsent Consent
		{
			get
			{
				if ((this.consentField == null))
				{
					this.consentField = new HistopathologyReportPatientTypeConsent();
				}
				return this.consentField;
			}
			set
			{
				if (this.consentField != null)
				{
					if ((this.consentField.Equals(value) != true))
					{
						this.consentField = value;
						this.OnPropertyChanged("Consent");
					}
				}
				else
				{
					this.consentField = value;
					this.OnPropertyChanged("Consent");
				}
			}
		}

        public HistopathologyReportPatientType()
        {
        }
    }

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	[System.Runtime.Serialization.DataContract(Name = "HistopathologyReportPatientTypeConsent", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	public class HistopathologyReportPatientTypeConsent : EmessageEntity<HistopathologyReportPatientTypeConsent>
	{

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool givenField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string textField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
		[System.Runtime.Serialization.DataMember()]
		public bool Given
		{
			get
			{
				return this.givenField;
			}
			set
			{
				if ((this.givenField.Equals(value) != true))
				{
					this.givenField = value;
					this.OnPropertyChanged("Given");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 1)]
		[System.Runtime.Serialization.DataMember()]
		public string Text
		{
			get
			{
				return this.textField;
			}
			set
			{
				if (this.textField != null)
				{
					if ((this.textField.Equals(value) != true))
					{
						this.textField = value;
						this.OnPropertyChanged("Text");
					}
				}
				else
				{
					this.textField = value;
					this.OnPropertyChanged("Text");
				}
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	[System.Runtime.Serialization.DataContract(Name = "HistopathologyReportRelativeType", Namespace = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
	public class HistopathologyReportRelativeType : EmessageEntity<HistopathologyReportRelativeType>
	{

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private RelationCodeType relationCodeField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string personIdentifierField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string personSurnameNameField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string personGivenNameField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
		[System.Runtime.Serialization.DataMember()]
		public RelationCodeType RelationCode
		{
			get
			{
				return this.relationCodeField;
			}
			set
			{
				if ((this.relationCodeField.Equals(value) != true))
				{
					this.relationCodeField = value;
					this.OnPropertyChanged("RelationCode");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 1)]
		[System.Runtime.Serialization.DataMember()]
		public string PersonIdentifier
		{
			get
			{
				return this.personIdentifierField;
			}
			set
			{
				if (this.personIdentifierField != null)
				{
					if ((this.personIdentifierField.Equals(value) != true))
					{
						this.personIdentifierField = value;
						this.OnPropertyChanged("PersonIdentifier");
					}
				}
				else
				{
					this.personIdentifierField = value;
					this.OnPropertyChanged("PersonIdentifier");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 2)]
		[System.Runtime.Serialization.DataMember()]
		public string PersonSurnameName
		{
			get
			{
				return this.personSurnameNameField;
			}
			set
			{
				if (this.personSurnameNameField != null)
				{
					if ((this.personSurnameNameField.Equals(value) != true))
					{
						this.personSurnameNameField = value;
						this.OnPropertyChanged("PersonSurnameName");
					}
				}
				else
				{
					this.personSurnameNameField = value;
					this.OnPropertyChanged("PersonSurnameName");
				}
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order = 3)]
		[System.Runtime.Serialization.DataMember()]
		public string PersonGivenName
		{
			get
			{
				return this.personGivenNameField;
			}
			set
			{
				if (this.personGivenNameField != null)
				{
					if ((this.personGivenNameField.Equals(value) != true))
					{
						this.personGivenNameField = value;
						this.OnPropertyChanged("PersonGivenName");
					}
				}
				else
				{
					this.personGivenNameField = value;
					this.OnPropertyChanged("PersonGivenName");
				}
			}
		}
	}
}
