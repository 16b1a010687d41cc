namespace rep.oio.dk.lorbetec.dk.xml.schemas._2012._03._28 {
    using System;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("FixedFont", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SimpleFormattedText", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class SimpleFormattedText : EmessageEntity<SimpleFormattedText> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private object[] itemsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private ItemsChoiceType[] itemsElementNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<string> textField;
        
        [System.Xml.Serialization.XmlElementAttribute("Bold", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Space", typeof(Space), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Break", typeof(Break), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Center", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Right", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Underline", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Italic", typeof(BreakableText), Order=0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        [System.Runtime.Serialization.DataMember()]
        public object[] Items {
            get {
                if ((this.itemsField == null)) {
                    this.itemsField = new object[0];
                }
                return this.itemsField;
            }
            set {
				if (this.itemsField != null)
				{
					if (!this.itemsField.Equals(value))
					{
						this.itemsField = value;
						this.OnPropertyChanged("Items");
					}
				}
				else
				{
					this.itemsField = value;
					this.OnPropertyChanged("Items");
				}
			}
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=1)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                if ((this.itemsElementNameField == null)) {
                    this.itemsElementNameField = new ItemsChoiceType[0];
                }
                return this.itemsElementNameField;
            }
            set {
				if (this.itemsElementNameField != null)
				{
					if (!this.itemsElementNameField.Equals(value))
					{
						this.itemsElementNameField = value;
						this.OnPropertyChanged("ItemsElementName");
					}
				}
				else
				{
					this.itemsElementNameField = value;
					this.OnPropertyChanged("ItemsElementName");
				}
			}
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<string> Text {
            get {
                if ((this.textField == null)) {
                    this.textField = new System.Collections.Generic.List<string>();
                }
                return this.textField;
            }
            set {
				if (this.textField != null)
				{
					if (!this.textField.Equals(value))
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("Right", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="BreakableText", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class BreakableText : EmessageEntity<BreakableText> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<object> itemsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<string> textField;
        
        [System.Xml.Serialization.XmlElementAttribute("Break", typeof(Break), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Space", typeof(Space), Order=0)]
        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<object> Items {
            get {
                if ((this.itemsField == null)) {
                    this.itemsField = new System.Collections.Generic.List<object>();
                }
                return this.itemsField;
            }
            set {
				if (this.itemsField != null)
				{
					if (!this.itemsField.Equals(value))
					{
						this.itemsField = value;
						this.OnPropertyChanged("Items");
					}
				}
				else
				{
					this.itemsField = value;
					this.OnPropertyChanged("Items");
				}
			}
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        [System.Runtime.Serialization.DataMember()]
        public System.Collections.Generic.List<string> Text {
            get {
                if ((this.textField == null)) {
                    this.textField = new System.Collections.Generic.List<string>();
                }
                return this.textField;
            }
            set {
				if (this.textField != null)
				{
					if (!this.textField.Equals(value))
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="Break", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class Break : EmessageEntity<Break> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="Space", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class Space : EmessageEntity<Space> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("ClinicalInformation", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ClinicalInformationType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class ClinicalInformationType : EmessageEntity<ClinicalInformationType> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private DateTimeType signedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private FormattedTextType text01Field;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.Runtime.Serialization.DataMember()]
        public DateTimeType Signed {
            get {
                if ((this.signedField == null)) {
                    this.signedField = new DateTimeType();
                }
                return this.signedField;
            }
            set {
				if (this.signedField != null)
				{
					if (!this.signedField.Equals(value))
					{
						this.signedField = value;
						this.OnPropertyChanged("Signed");
					}
				}
				else
				{
					this.signedField = value;
					this.OnPropertyChanged("Signed");
				}
			}
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMember()]
        public FormattedTextType Text01 {
            get {
                if ((this.text01Field == null)) {
                    this.text01Field = new FormattedTextType();
                }
                return this.text01Field;
            }
            set {
				if (this.text01Field != null)
				{
					if (!this.text01Field.Equals(value))
					{
						this.text01Field = value;
						this.OnPropertyChanged("Text01");
					}
				}
				else
				{
					this.text01Field = value;
					this.OnPropertyChanged("Text01");
				}
			}
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    [System.Xml.Serialization.XmlRootAttribute("SamplingDateTime", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="DateTimeType", Namespace="http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/")]
    public class DateTimeType : EmessageEntity<DateTimeType> {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.DateTime dateField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string timeField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=0)]
        [System.Runtime.Serialization.DataMember()]
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
				if (!dateField.Equals(value))
				{
					this.dateField = value;
					this.OnPropertyChanged("Date");
				}
			}
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.Runtime.Serialization.DataMember()]
        public string Time {
            get {
                return this.timeField;
            }
            set {
				if (this.timeField != null)
				{
					if (!this.timeField.Equals(value))
					{
						this.timeField = value;
						this.OnPropertyChanged("Time");
					}
				}
				else
				{
					this.timeField = value;
					this.OnPropertyChanged("Time");
				}
			}
        }
    }

    /// <summary>
    /// C#: Entity class with XML serialization extra methods
    /// VB.NET: Entitetsklasse med udvidelse til XML-serialisering.
    /// </summary>
    public class EmessageEntity<T> : INotifyPropertyChanged
    {

        public virtual void OnPropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(
                    this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private static XmlSerializer serializer;

        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                    serializer = new XmlSerializer(typeof(T));
                return serializer;
            }
        }

        /// <summary>
        /// C#: Serializes current object into Xml
        /// VB.NET: Serialisere dette objekt til Xml
        /// </summary>
        /// <returns>Object serialized to string</returns>
        public virtual string Serialize()
        {
            System.IO.StreamReader streamreader = null;
            System.IO.MemoryStream memorystream = null;
            try
            {
                memorystream = new System.IO.MemoryStream();
                Serializer.Serialize(memorystream, this);
                memorystream.Seek(0, System.IO.SeekOrigin.Begin);
                streamreader = new System.IO.StreamReader(memorystream);
                return streamreader.ReadToEnd();
            }
            finally
            {
                if (streamreader != null)
                    streamreader.Dispose();
                if (memorystream != null)
                    memorystream.Dispose();
            }
        }

        /// <summary>
        /// C#: Deserializes Xml string in to object
        /// VB.NET: Deserialisere Xml string til objekt
        /// </summary>
        /// <param name="xml">Xml represented object as string</param>
        /// <param name="obj">Object as T, null if error</param>
        /// <param name="exception">Exception if error, else null</param>
        /// <returns>true if success</returns>
        public static Boolean Deserialize(string xml, out T obj, out System.Exception exception)
        {
            exception = null;
            obj = default(T);
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static Boolean Deserialize(string xml, out T obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static T Deserialize(string xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return ((T)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if (stringReader != null)
                    stringReader.Dispose();
            }
        }

        /// <summary>
        /// Serializes current EntityBase object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">if serialize fails then OUT parmeter as Exception</param>
        /// <returns>true if successed</returns>
        public virtual Boolean SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            System.IO.StreamWriter streamWriter = null;
            try
            {
                string xmlString = Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Dispose();
            }
        }

        // Create an instance of a specified type and deserializes 
        // an XML file to initialize its field values.
        public static Boolean LoadFromFile(string fileName, out T obj, out System.Exception exception)
        {
            exception = null;
            obj = default(T);
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static Boolean LoadFromFile(string fileName, out T obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static T LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try
            {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmltext = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmltext);
            }
            finally
            {
                if (file != null)
                    file.Dispose();
                if (sr != null)
                    sr.Dispose();
            }
        }

        public virtual T Clone()
        {
            return (T)this.MemberwiseClone();
        }
    }
}
