namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// There are no available summaries for DecoderSerializer.
	/// </summary>
	public class DecoderSerializer : Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer
	{
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#region Constructor

		/// <summary>
		/// DecoderSerializer Constructor
		/// </summary>
		public DecoderSerializer()
			: base()
		{
		}
		#endregion // Constructor

		#region Xml constants

		/// <summary>
		/// Xml tag name for domain class Decoder.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "decoder";
			}
		}

		/// <summary>
		/// Tag name for moniker
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "decoderMoniker";
			}
		}

		/// <summary>
		/// The name of xml attribute used to serialize the DomainClass Moniker for the current root
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion // XML constants

		#region Deserializer methods

		/// <summary>
		/// Read attributes and child nodes for this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Corresponding model element</param>
		/// <param name="reader">XmlReader with input</param>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null)
				throw new System.ArgumentNullException("reader");

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
						{
							TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read domain properties of the current element from serialized xml attributes
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">The corresponding ModelElement to serialized xml data</param>
		/// <param name="reader">The Xmlreader to input property values from.</param>
		protected virtual void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			Decoder decoder = element as Decoder;
			System.Diagnostics.Debug.Assert(decoder != null, "Expecting an instance of Decoder");
			
			// StartPoint
			if (!serializationContext.Result.Failed)
			{
			string startPoint = reader.GetAttribute("startPoint");
			if (startPoint != null)
			{
				int startPointValue;
				if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<int>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(startPoint), out startPointValue))
				{
					decoder.StartPoint = startPointValue;
				}
					else
					{
					TagParseLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "startPoint", typeof(int), startPoint);
					}
				}
			}
			// Length
			if (!serializationContext.Result.Failed)
			{
			string length = reader.GetAttribute("length");
			if (length != null)
			{
				int lengthValue;
				if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<int>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(length), out lengthValue))
				{
					decoder.Length = lengthValue;
				}
					else
					{
					TagParseLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "length", typeof(int), length);
					}
				}
			}
			// DecodeMethod
			if (!serializationContext.Result.Failed)
			{
			string decodeMethod = reader.GetAttribute("decodeMethod");
			if (decodeMethod != null)
			{
				ValidDecodeMethods decodeMethodValue;
				if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<ValidDecodeMethods>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(decodeMethod), out decodeMethodValue))
				{
					decoder.DecodeMethod = decodeMethodValue;
				}
					else
					{
					TagParseLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "decodeMethod", typeof(ValidDecodeMethods), decodeMethod);
					}
				}
			}
			// Type
			if (!serializationContext.Result.Failed)
			{
			string type = reader.GetAttribute("type");
			if (type != null)
				{
				string typeValue;
				if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(type), out typeValue))
					{
					decoder.Type = typeValue;
					}
					else
					{
					TagParseLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "type", typeof(string), type);
					}
				}
			}
			// DecoderName
			if (!serializationContext.Result.Failed)
			{
			string decoderName = reader.GetAttribute("decoderName");
			if (decoderName != null)
				{
				string decoderNameValue;
				if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(decoderName), out decoderNameValue))
					{
					decoder.DecoderName = decoderNameValue;
					}
					else
					{
					TagParseLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "decoderName", typeof(string), decoderName);
					}
				}
			}
		}

		/// <summary>
		/// Read elements from serialized xml and set corresponding roles and attributes of current ModelElement. Override for elements with child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The corresponding ModelElement to serialized xml data.</param>
		/// <param name="reader">The Xmlreader to read the data from.</param>
		protected virtual void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
		}

		/// <summary>
		/// Try to create an instance of current domain class.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="reader">XmlReader with either requested type, its serializer or its derived types.</param>
		/// <param name="partition">Destination partition.</param>
		/// <returns>Return a ModelElement representing corresponding domain class upon deserialization or null if creation failed</returns>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null)
				throw new System.ArgumentNullException("partition");

			Microsoft.VisualStudio.Modeling.ModelElement newElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				//
				// Element serializer can be invoked in one of two modes:
				//     1) in a specific domain class serializater mode
				//     2) in context bound serializer mode (creator of the domain class instance)
				//

				string readerName = reader.LocalName;
				if (string.Compare(readerName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					// Invoked in class specific serializer mode
					newElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Invoked in context based serializer mode
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					System.Diagnostics.Debug.Assert(this.derivedClasses != null);

					Microsoft.VisualStudio.Modeling.DomainClassInfo info = null;
					if (this.derivedClasses.TryGetValue(readerName, out info) && info != null)
					{
						DecoderSerializer serializer = serializationContext.Directory.GetSerializer(info.Id) as DecoderSerializer;
						System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + info.Name + "!");
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Create Decoder instance from serialized data. Override if created instance needs to be augmented with more data.
		/// </summary>
		/// <param name="serializationContext">serializationContext.</param>
		/// <param name="reader">The Xmlreader to read the data from.</param>
		/// <param name="partition">Destination partition.</param>
		/// <returns>Return a new instance of Decoder</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string id = reader.GetAttribute("Id");
			System.Guid idValue;
			Microsoft.VisualStudio.Modeling.ModelElement element;
			try
			{
				if (string.IsNullOrEmpty(id))
				{
					idValue = System.Guid.NewGuid();
					TagParseLanguageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idValue);
				}
				else
				{
					idValue = new System.Guid(id);
				}
				element = new Decoder(partition,
					new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, idValue)
					);
			}
			catch (System.ArgumentNullException)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
				element = null;
			}
			catch (System.FormatException)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
				element = null;
			}
			catch (System.OverflowException)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
				element = null;
			}
			return element;
		}

		/// <summary>
		/// Create table that allows quick mapping from Xml element name to corresponding serializer able to create instances of the actual requested element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			Microsoft.VisualStudio.Modeling.DomainClassInfo modelRootInfo = domainDataDirectory.GetDomainClass(Decoder.DomainClassId);
			System.Diagnostics.Debug.Assert(modelRootInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = modelRootInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo info in allDescendants)
				{
					System.Type classType = info.ImplementationClass;
					if (!classType.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
						if (serializer != null)
						{
							string root = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(root))
							{
								System.Diagnostics.Debug.Assert(!this.derivedClasses.ContainsKey(root));
								this.derivedClasses.Add(root, info);
							}
						}
					}
					else
					{
						// Abstract domain class cannot be serialized
					}
				}
			}
		}

		/// <summary>
		/// Try to create a moniker instance of current domain class.
		/// </summary>
		/// <param name="serializationContext">serializationContext.</param>
		/// <param name="reader">XmlReader with either requested type, its serializer or its derived types.</param>
		/// <param name="partition">Destination partition.</param>
		/// <returns>Return a Moniker type representing corresponding domain class upon deserialization or null if creation failed</returns>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null)
				throw new System.ArgumentNullException("partition");

			Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				//
				// Element serializer can be invoked in one of two modes:
				//     1) in a specific domain class serializater mode
				//     2) in context bound serializer mode (creator of the domain class instance)
				//

				string monikerName = reader.LocalName;
				if (string.Compare(monikerName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					// Invoked in class specific serializer mode
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Invoked in context based serializer mode
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					System.Diagnostics.Debug.Assert(this.derivedClassMonikers != null);

					Microsoft.VisualStudio.Modeling.DomainClassInfo info = null;
					if (this.derivedClassMonikers.TryGetValue(monikerName, out info) && info != null)
					{
						DecoderSerializer serializer = serializationContext.Directory.GetSerializer(info.Id) as DecoderSerializer;
						System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + info.Name + "!");
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Create Moniker for current ModelElement from serialized data.
		/// </summary>
		/// <param name="serializationContext">serializationContext.</param>
		/// <param name="reader">The Xmlreader to read the data from.</param>
		/// <param name="sourceRolePlayer">relationship source role player</param>
		/// <param name="relDomainClassId">relationship class id prefix</param>
		/// <param name="partition">Destination partition.</param>
		/// <returns>Return a new moniker for a Decoder</returns>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string instanceMoniker = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(instanceMoniker))
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					System.Guid monikerGuid = new System.Guid(instanceMoniker);
					instanceMoniker = monikerGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);

					Microsoft.VisualStudio.Modeling.Moniker moniker = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(instanceMoniker, relDomainClassId, Decoder.DomainClassId, partition.Store), partition.Store);
					moniker.Location = serializationContext.Location;
					System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
					if (lineInfo != null)
					{
						moniker.Line = lineInfo.LineNumber;
						moniker.Column = lineInfo.LinePosition;
					}
					return moniker;
				}
				catch (System.FormatException)
				{
					TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), instanceMoniker);
					return null;
				}
				catch (System.OverflowException)
				{
					TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), instanceMoniker);
					return null;
				}
			}
		}

		/// <summary>
		/// Create table that allows quick mapping from Xml moniker name to corresponding serializer able to create instances of the actual requested element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			Microsoft.VisualStudio.Modeling.DomainClassInfo modelRootInfo = domainDataDirectory.GetDomainClass(Decoder.DomainClassId);
			System.Diagnostics.Debug.Assert(modelRootInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = modelRootInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo info in allDescendants)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
					if (serializer != null)
					{
						string root = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(root))
						{
							System.Diagnostics.Debug.Assert(!this.derivedClassMonikers.ContainsKey(root));
							this.derivedClassMonikers.Add(root, info);
						}
					}
				}
			}
		}

		#endregion // Deserializer methods

		#region Serializer methods
		/// <summary>
		/// Write element as moniker.
		/// NOTE: Do not emit new lines, tabs since the caller has primed the writer for ContentProperty which is not what we want
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The ModelElement instance to be serialized</param>
		/// <param name="writer">The XmlWriter to serialize the moniker</param>
		/// <param name="sourceRolePlayer">The ModelElement taking part in parent relationship</param>
		/// <param name="relSerializer">The DomainRelationshipXmlSerializer serializer visiting the element</param>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null)
				throw new System.ArgumentNullException("writer");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null)
				throw new System.ArgumentNullException("relSerializer");

			string monikerString = CalculateQualifiedName(serializationContext.Directory, element);
			System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(monikerString));
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write to Xml
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="element">The corresponding ModelElement to be serialized</param>
		/// <param name="writer">The Xmlwriter to output serialized bytes.</param>
		/// <param name="rootElementSettings">The XmlSerializerRootSettings object holding settings for the root element</param>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null)
				throw new System.ArgumentNullException("writer");

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Write properties of current element as xml attributes to be serialized
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">The corresponding ModelElement to be serialized</param>
		/// <param name="writer">The Xmlwriter to output serialized bytes.</param>
		protected virtual void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			Decoder decoder = element as Decoder;
			System.Diagnostics.Debug.Assert(decoder != null, "Expecting an instance of Decoder");

			
			// StartPoint
			if (!serializationContext.Result.Failed)
			{
			int startPoint = decoder.StartPoint;
			string startPointString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<int>(serializationContext, startPoint);
			
				// StartPoint
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(startPointString, "0") != 0)
					{
						writer.WriteAttributeString("startPoint", startPointString);
					}
				}
			}
			// Length
			if (!serializationContext.Result.Failed)
			{
			int length = decoder.Length;
			string lengthString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<int>(serializationContext, length);
			
				// Length
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(lengthString, "1") != 0)
					{
						writer.WriteAttributeString("length", lengthString);
					}
				}
			}
			// DecodeMethod
			if (!serializationContext.Result.Failed)
			{
			ValidDecodeMethods decodeMethod = decoder.DecodeMethod;
			string decodeMethodString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ValidDecodeMethods>(serializationContext, decodeMethod);
			
				// DecodeMethod
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(decodeMethodString, "Long4Byte") != 0)
					{
						writer.WriteAttributeString("decodeMethod", decodeMethodString);
					}
				}
			}
			// Type
			if (!serializationContext.Result.Failed)
			{
			string type = decoder.Type;
			
				// Type
				if (!serializationContext.Result.Failed)
				{
					if (type != null && (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(type, "string") != 0))
					{
						writer.WriteAttributeString("type", type);
					}
				}
			}
			// DecoderName
			if (!serializationContext.Result.Failed)
			{
			string decoderName = decoder.DecoderName;
			
				// DecoderName
				if (!serializationContext.Result.Failed)
				{
				if (!string.IsNullOrEmpty(decoderName))
						writer.WriteAttributeString("decoderName", decoderName);
				}
			}
		}

		/// <summary>
		/// Write elements that need to be serialized. Override for elements with child elements.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="element">The corresponding elemnt to serialize.</param>
		/// <param name="writer">The Xmlwriter to output serialized bytes.</param>
		protected virtual void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
		}

		/// <summary>
		/// Calculate string to be used for moniker qualified name, if any.
		/// NOTE: The default implementation is to use Guid string. Override if the default moniker string representation is different.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">The instance of Decoder to be serialized.</param>
		/// <returns>Moniker string for requested instance.</returns>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new System.ArgumentNullException("element");
			Decoder decoder = element as Decoder;
			System.Diagnostics.Debug.Assert(decoder != null, "Expecting an instance of Decoder!");
			return decoder.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Get string to be used for moniker qualifier for element.
		/// NOTE: The default implementation is to use Guid string. Override if the default moniker qualifier string representation is different.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">The instance of Decoder to be serialized.</param>
		/// <returns>Moniker qualifier string for requested instance.</returns>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new System.ArgumentNullException("element");

			return string.Empty;
		}
		#endregion
	}
}
