using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Xml;
using dk.welvelio.Log;
using dk.dalvilix.Util;
using dk.dalvilix.Cryptography;
namespace dk.welvelio.Property
{
	/// <summary>
	/// <para>The following example illustrates the use of the
	/// FileProperties object.</para>
	/// <para>The following method will add a new XML element to the properties
	/// file for each pair of name-value passed to it.</para>	
    /// <pre class="code">static void AddProperties(FileProperties props, NameValueCollection nameValuePairs)
    /// {
    ///     foreach (string key in nameValuePairs.Keys)
    ///     {
    ///         props.Add(key, nameValuePairs[key]);
    ///     }
    /// }</pre>
    /// <para>The following method will return a string of all properties in the properties
    /// file when passed the FileProperties object used to add the properties.</para>
    /// <pre class="code">static string PrintProperties(FileProperties props)
    /// {
    ///     StringBuilder sb = new StringBuilder();
    ///     ICollection collect = props.Keys;
    ///     if ( collect != null )
    ///     {
    ///         foreach (string key in collect)
    ///         {
    ///             sb.Append(key + "=" + props[key] + "\n");
    ///         }
    ///     }
    ///     return sb.ToString();
    /// }
    /// </pre>
	/// </summary>
	/// <seealso cref="System.Collections.IDictionary"/>
	/// <seealso cref="System.Collections.ICollection"/>
	/// <seealso cref="System.Collections.ArrayList"/>
	/// <seealso cref="dk.dalvilix.Util.XmlUtil"/>
	/// <seealso cref="System.IO.FileStream"/>
	/// <seealso cref="System.IO.StreamReader"/>
	/// <seealso cref="System.IO.StreamWriter"/>
	/// <seealso cref="System.Text.StringBuilder"/>
	/// <seealso cref="System.Xml.XmlDocument"/>
	/// <seealso cref="System.Xml.XmlNode"/>
	public class FileProperties : dk.welvelio.Property.IProperties
	{ 
        /// <summary>
        /// Path of the XML file every read and write opens; set once in the constructor.
        /// </summary>
        private string fileName;

		private bool _FlushEveryTime;

		/// <summary>
		/// Set or get the flag indicating that changes are written into the file right away.
		/// </summary>
		public bool FlushEveryTime
		{
			get 
			{ 
				return _FlushEveryTime; 
			}
			set
			{
				_FlushEveryTime = value;
			}
		}
		
		private bool _RefreshEveryTime;
		/// <summary>
		/// Set or get the flag indicating that the file is refreshed everytime
		/// acccessed.
		///
		/// If set to true the properties are read from the file before they are accessed.
		/// </summary>
		public bool RefreshEveryTime
		{
			get 
			{ 
				return _RefreshEveryTime; 
			}
			set
			{
				_RefreshEveryTime = value;
			}
		}
        /// <summary>
        /// Constructor to create a FileProperties object in the default properties file
        /// </summary>
        public FileProperties()
            : this( System.AppDomain.CurrentDomain.BaseDirectory + "\\" + 
                    Path.GetFileNameWithoutExtension(System.AppDomain.CurrentDomain.FriendlyName)+ ".properties",
                    false,
                    false)
        {
        }

        /// <summary>
        /// Constructor to create a FileProperties object in custom defined file
        /// </summary>
        /// <param name="fileName">custom file name</param>
        public FileProperties(string fileName)
			: this(fileName, false, false)
		{
		}

		/// <summary>
		/// Marker stored in changeProp in place of a value to mean "delete this key"; a real value
		/// equal to this text would also be treated as removed.
		/// </summary>
		private string removeElementDefinitionString = "***Removes the element with the specified key***";
        private string rootElementName = "Properties";
		private string elementName = "Property";
		private string keyName = "Key";
		private string valueName = "Value";
		/// <summary>
		/// The properties of this instance's file as last read; replaced, never changed, on each read.
		/// </summary>
		private Hashtable readProp = new Hashtable();
		/// <summary>
		/// Guards readProp, which is replaced on every read, so it cannot be locked itself.
		/// </summary>
		private object readPropLock = new object();
		/// <summary>
		/// Pending edits not yet written to the file; a key here overrides the same key in readProp
		/// until the next write clears it.
		/// </summary>
		private Hashtable changeProp = new Hashtable();

        /// <summary>
        /// Constructor to create a FileProperties object in custom defined file
        /// </summary>
        /// <param name="fileName">Custom Filename</param>
        /// <param name="flushEveryTime">Should changes be written to the file right away</param>
        /// <param name="refreshEveryTime">Should the properties be read from the file on every access</param>
		public FileProperties(string fileName, bool flushEveryTime, bool refreshEveryTime)
		{
			this.fileName = fileName;
			this._FlushEveryTime = flushEveryTime;
			this._RefreshEveryTime = refreshEveryTime;

			// Loads the file before the crypt key is set; reading stores raw text, so no
			// decryption is needed yet.
			RefreshReadProperties();
            dk.dalvilix.Cryptography.CryptUtils.InitCryptUtils("CRYPT_PASSPHRASE_PLACEHOLDER");

        }

        #region IProperties Members
        /// <inheritdoc/>	
        public object this[object key]
        {
            get
            {
                return Get(key);
            }
            set
            {
                Add(key, value);
            }
        }


        /// <inheritdoc/>
        public ICollection Keys
        {
            get
            {
                ArrayList keysCol = null;
                try
                {
                    if (RefreshEveryTime)
                    {
                        RefreshReadProperties();
                    }

                    // Keys merge both tables: file keys not overridden by a pending edit, then
                    // pending keys that are not removal markers.
                    ICollection readPropkeys = readProp.Keys;
                    ICollection changePropkeys = changeProp.Keys;

                    keysCol = new ArrayList();

                    if (readProp.Count > 0)
                    {
                        foreach (string key in readPropkeys)
                        {
                            // The Count checks are redundant with ContainsKey; a key is added only
                            // once, whichever table holds it.
                            if (changeProp.Count == 0 ||
                                (changeProp.Count > 0 && !changeProp.ContainsKey(key)))
                            {
                                keysCol.Add(key);
                            }
                        }
                    }
                    lock (changeProp)
                    {
                        if (changeProp.Count > 0)
                        {
                            foreach (string key in changePropkeys)
                            {
                                //Removed keys need not be returned
                                if (!changeProp[key].Equals(removeElementDefinitionString))
                                {
                                    keysCol.Add(key);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logs.doTryLog("FileProperties.Keys.Exception-->" + e.Message,
                        LogSeverity.Informational);
                }
                // Stays null if anything above throws, so callers must check for null as the
                // example in the summary does.
                return keysCol;
            }
        }

        /// <inheritdoc/>     	
        public ICollection Values
        {
            get
            {
                ArrayList valuesCol = null;
                try
                {
                    // Each value goes through Get, so it comes back decrypted whether it is read
                    // from the file or still pending.
                    ICollection keysCol = Keys;

                    if (keysCol != null)
                    {
                        valuesCol = new ArrayList();
                        foreach (string key in keysCol)
                        {
                            valuesCol.Add(Get(key));
                        }
                    }
                }
                catch (Exception e)
                {
                    Logs.doTryLog("FileProperties.Values.Exception-->" + e.Message,
                        LogSeverity.Informational);
                }
                return valuesCol;
            }
        }

        /// <inheritdoc/>
        public void Add(object key, object value)
        {
            if (RefreshEveryTime)
            {
                RefreshReadProperties();
            }

            lock (changeProp)
            {
                // Stores the value's text (null as empty), as the file holds it; it reaches the
                // file only on a flush.
                changeProp[key] = Convert.ToString(value);
            }

            if (FlushEveryTime)
            {
                WriteFileProperties();
            }
        }

        /// <summary>
        /// With encrypt set, the value's text is encrypted before storing; a null value throws here
        /// and is only logged, so nothing is added.
        /// </summary>
        public void Add(object key, object value, bool encrypt)
        {
            try
            {
                object objValue;
                if (encrypt)
                {
                    objValue = CryptUtils.MagicEncrypt(value.ToString());
                }
                else
                {
                    objValue = value;
                }
                Add(key, objValue);
            }
            catch (Exception e)
            {
                Logs.doTryLog("FileProperties.Add2.Exception-->" + e.Message,
                        LogSeverity.Informational);
            }

        }

        /// <inheritdoc/>
        public object Get(object key)
        {

            if (RefreshEveryTime)
            {
                RefreshReadProperties();
            }

            // Pending edits win over the file; a removal marker is mapped to null so the key reads
            // as absent.
            object value = changeProp[key];
            if (value != null && value.Equals(removeElementDefinitionString))
            {
                value = null;
            }
            if (value == null)
            {
                value = readProp[key];
            }
            // Pending and file values alike pass through MagicDecrypt, which returns a value that
            // was added unencrypted unchanged.
            if (value != null)
            {
                value = CryptUtils.MagicDecrypt(value.ToString());
            }

            return value;
        }

        /// <inheritdoc/>
        public void Remove(object key)
        {
            if (RefreshEveryTime)
            {
                RefreshReadProperties();
            }

            lock (changeProp)
            {
                // Records a removal instead of deleting, so the file entry is dropped on the next
                // write.
                changeProp[key] = removeElementDefinitionString;
            }

            if (FlushEveryTime)
            {
                WriteFileProperties();
            }
        }

        /// <inheritdoc/>
        public void Clear()
        {
            if (RefreshEveryTime)
            {
                RefreshReadProperties();
            }

            lock (readPropLock)
            {
                lock (changeProp)
                {
                    // Drops pending edits first, then marks every key now in the file as removed,
                    // so a write produces an empty root element.
                    changeProp.Clear();
                    ICollection readPropkeys = readProp.Keys;
                    if (readProp.Count > 0)
                    {
                        foreach (string key in readPropkeys)
                        {
                            changeProp[key] = removeElementDefinitionString;
                        }
                    }
                }
            }
            if (FlushEveryTime)
            {
                WriteFileProperties();
            }
        }

        /// <inheritdoc/>
        public bool Contains(object key)
        {
            bool ret = false;
            // A key counts as present only if its value is non-null, so removed keys report false.
            if (Get(key) != null)
            {
                ret = true;
            }

            return ret;
        }

        /// <inheritdoc/>
        public void Flush()
        {
            WriteFileProperties();
        }

        /// <inheritdoc/>
        public void Refresh()
        {
            RefreshReadProperties();
        }

        /// <inheritdoc/>
        public IDictionary GetDictionary()
        {
            Hashtable dict = new Hashtable();

            ICollection collect = Keys;
            if (collect != null)
            {
                foreach (string key in collect)
                {
                    dict[key] = Get(key);
                }
            }
            return dict;
        }
        #endregion IProperties members

        /// <summary>
        /// Missing or malformed XML is logged and yields an empty table rather than throwing; an
        /// element without Key or Value is skipped.
        /// </summary>
        private Hashtable GetDataFromFile(FileStream fileStream)
        {
            Hashtable tmpdict = new Hashtable();

            try
            {
                StreamReader reader = new StreamReader(fileStream);
                XmlDocument doc = new XmlDocument();

                doc.LoadXml(reader.ReadToEnd());
                XmlNodeList propertyList = doc.DocumentElement.SelectNodes(elementName);

                foreach (XmlNode node in propertyList)
                {
                    XmlNode key = node.SelectSingleNode(keyName);
                    XmlNode val = node.SelectSingleNode(valueName);

                    if (key != null && val != null)
                        tmpdict[key.InnerText] = val.InnerText;
                }
            }
            catch (Exception e)
            {
                Logs.doTryLog("FileProperties.GetDataFromFile.Exception-->" + e.Message,
                        LogSeverity.Informational);
            }
            return tmpdict;
        }


		private void RefreshReadProperties()
		{
			Hashtable tmpReadprop = new Hashtable();
			// The new table is built before taking the lock, so readers are blocked only for the
			// reference swap.
			tmpReadprop = ReadFileProperties();
			lock(readPropLock)
			{
				readProp = tmpReadprop;
			}
		}

		
		private Hashtable ReadFileProperties()
		{
			Hashtable tmpdict = new Hashtable();
            int maxread = 5;
			bool keepon = true;
			while (keepon)
			{
				try
				{
					// FileShare.ReadWrite lets other processes keep the file open while it is
					// read.
					using (FileStream fileStream = new FileStream(fileName, FileMode.Open,
						FileAccess.Read, FileShare.ReadWrite)) 
					{
						tmpdict = GetDataFromFile(fileStream);
						keepon = false;
					}
				}
				catch (System.IO.FileNotFoundException e)
				{
					Logs.doTryLog("FileProperties.ReadFileProperties.FException-->" + e.Message,
						LogSeverity.Informational);
					keepon = false;
				}
				catch (Exception e)
				{
					Logs.doTryLog("FileProperties.ReadFileProperties.Exception-->" + e.Message,
							LogSeverity.Informational);
                    // Other errors are retried up to 5 times in total, with no delay between
                    // tries.
                    maxread--;
					if (maxread == 0)
					{
						keepon = false;
					}

				}
			}
			return tmpdict;
		}

		private void WriteFileProperties() 
		{
			// With no pending edits nothing is written, so Clear on an empty file leaves it
			// untouched.
			if (changeProp.Count > 0)
			{
				int maxread = 5;
				bool keepon = true;
				// Both tables are held over the write, so no edit slips in between building and clearing.
				lock (readPropLock)
				lock (changeProp)
				while (keepon)
				{
					try
					{
						using (FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate,
							FileAccess.ReadWrite, FileShare.ReadWrite))
						{
							// Re-reads the file inside the same open stream so edits by others
							// since the last load are merged rather than overwritten.
							Hashtable tmpHash = GetDataFromFile(fileStream);
							//save current file content for reuse
							lock (readPropLock)
							{
								readProp = tmpHash;
							}
							//reset current position
							fileStream.Position = 0;

							using (StreamWriter streamWriter = new StreamWriter(fileStream))
							{
								streamWriter.BaseStream.Seek(0, SeekOrigin.Begin);
								StringBuilder sb = new StringBuilder();
								//Write out the readable data
								sb.Append(BuildPropertyDefinitions());
								streamWriter.WriteLine(sb.ToString());
								streamWriter.Flush();
								// Truncates leftovers when the new XML is shorter than the old
								// file content.
								fileStream.SetLength(fileStream.Position);
								// Pending edits are dropped only once they are in the file.
								changeProp.Clear();
								keepon = false;
							}
						}
					}
					catch (Exception e)
					{
						Logs.doTryLog("FileProperties.WriteFileProperties.Exception-->" + e.Message,
							LogSeverity.Informational);
						maxread--;
						if (maxread == 0)
						{
							keepon = false;
						}
					}
				}
				// readProp holds the file as it was before the write; read what was written.
				RefreshReadProperties();
			}
		}

		/// <summary>
		/// Returns an empty string on failure; the caller still writes it, which empties the file.
		/// </summary>
		private string BuildPropertyDefinitions()
		{
			string retValue = "";
			XmlDocument doc = null;
            try
            {
                doc = new XmlDocument();

                doc.AppendChild(doc.CreateNode(XmlNodeType.XmlDeclaration, "", ""));
                doc.AppendChild(doc.CreateElement("", rootElementName, ""));

                lock (readPropLock)
                {
                    lock (changeProp)
                    {
                        ICollection readPropkeys = readProp.Keys;
                        ICollection changePropkeys = changeProp.Keys;
                        if (readProp.Count > 0)
                        {
                            // File values are written back as read; only changed keys take their
                            // new value.
                            foreach (string key in readPropkeys)
                            {
                                //Only create nodes for Keys that have not been redefined
                                if (changeProp.Count == 0 ||
                                    (changeProp.Count > 0 && !changeProp.ContainsKey(key)))
                                {
                                    BuildPropertyDefinitionNode(doc, key, (string)readProp[key]);
                                }
                            }
                        }

                        if (changeProp.Count > 0)
                        {
                            foreach (string key in changePropkeys)
                            {
                                //The removed element node need not be created
                                if (!changeProp[key].Equals(removeElementDefinitionString))
                                {
                                    BuildPropertyDefinitionNode(doc, key, (string)changeProp[key]);
                                }
                            }
                        }
                    }
                }
                retValue = XmlUtil.FormatXml(doc);
            }
            catch(Exception e)
            {
                Logs.doTryLog("FileProperties.BuildDataString.Exception-->" + e.Message,
                    LogSeverity.Informational);
            }
			return retValue;
		}

		private void BuildPropertyDefinitionNode(XmlDocument doc, string key, string val)
		{
			// Item(1) is the root element, since child 0 is the XML declaration added first.
			XmlNode rootNode = doc.ChildNodes.Item(1).AppendChild(doc.CreateElement("", elementName, ""));
			XmlElement newElem = doc.CreateElement(keyName);
			newElem.InnerText = key;
			rootNode.AppendChild(newElem);
			newElem = doc.CreateElement(valueName);
			newElem.InnerText = val;
			rootNode.AppendChild(newElem);
		}
	}
}
