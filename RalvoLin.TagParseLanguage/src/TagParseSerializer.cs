namespace RalvoLin.TagParseLanguage
{
	#region Class TagParseSerializer

	/// <summary>
	/// Serializer for the root domain class TagParse: reads and writes &lt;tagParse&gt; with its
	/// embedded ParseMaster (TagParseHasParseMaster) and Decoders (TagParseHasDecoders), both in short form.
	/// </summary>
	public partial class TagParseSerializer : global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer
	{
		#region Fields

		/// <summary>
		/// Maps XML tag names to the domain classes derived from TagParse.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of TagParseSerializer.
		/// </summary>
		public TagParseSerializer()
			: base()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the XML tag name of a TagParse element.
		/// </summary>
		public override string XmlTagName
		{
			// This name is matched in TryCreateInstance and written by Write, so the two always
			// agree.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "tagParse"; }
		}

		/// <summary>
		/// The root element has no moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// The root element has no moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		#endregion

		#region Reading Methods

		/// <summary>
		/// Reads a TagParse from the element the reader stands on, and moves the reader past it.
		/// </summary>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// All three arguments are required. A null argument throws before the reader moves.
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			if (element == null) throw new global::System.ArgumentNullException("element");
			if (reader == null) throw new global::System.ArgumentNullException("reader");

			// An empty <tagParse/> has no children, so only the final Skip runs.
			if (!reader.IsEmptyElement)
			{
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

				// ReadElements returns when it meets a tag it does not know. If the reader still
				// stands on an element after that, the element is reported and skipped, and the
				// loop goes on. For example, in <tagParse><foo/><decoders>…</decoders></tagParse>,
				// the first pass stops at foo, foo is reported and skipped, and the second pass
				// reads decoders.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) // Failed to process element
					{
						global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}

			// Moves past the end tag, or past the whole element when it is empty, so the caller
			// resumes at the next sibling.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the child elements of a TagParse: &lt;parseMaster&gt; and &lt;decoders&gt;.
		/// </summary>
		protected virtual void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			global::RalvoLin.TagParseLanguage.TagParse instance = element as global::RalvoLin.TagParseLanguage.TagParse;

			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string tag = reader.LocalName;
				// Any other tag ends this method with the reader left on that tag, so Read can
				// report it.
				if (string.Compare(tag, "parseMaster", global::System.StringComparison.CurrentCulture) != 0 && string.Compare(tag, "decoders", global::System.StringComparison.CurrentCulture) != 0)
					return;
				// An empty wrapper such as <decoders/> holds no elements and is skipped whole.
				if (reader.IsEmptyElement)
				{
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					continue;
				}
				// Enters the wrapper. The per-relationship reader stops at the wrapper's end, and
				// the Skip below moves past it.
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				if (string.Compare(tag, "parseMaster", global::System.StringComparison.CurrentCulture) == 0)
					ReadTagParseHasParseMasterInstance(serializationContext, instance, reader);
				else
					ReadTagParseHasDecodersInstances(serializationContext, instance, reader);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// Reads the one embedded ParseMaster; a second one is unexpected.
		/// </summary>
		private static void ReadTagParseHasParseMasterInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, TagParse element, global::System.Xml.XmlReader reader)
		{
			// Repeats until the reader leaves the elements inside the wrapper or the result fails.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer newParseMasterSerializer = serializationContext.Directory.GetSerializer(global::RalvoLin.TagParseLanguage.ParseMaster.DomainClassId);
				// A ParseMaster is created only while none is linked. A second one, in the same
				// wrapper or in a later <parseMaster> wrapper, yields null and is reported and
				// skipped. A tag the ParseMaster serializer does not recognize also yields null.
				global::RalvoLin.TagParseLanguage.ParseMaster newParseMaster = element.ParseMaster == null ? newParseMasterSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as global::RalvoLin.TagParseLanguage.ParseMaster : null;
				if (newParseMaster != null)
				{
					// The link is made before the ParseMaster's own content is read.
					element.ParseMaster = newParseMaster;
					// The serializer is chosen by the created element's actual class, so an
					// instance of a derived class is read by its own serializer.
					serializationContext.Directory.GetSerializer(newParseMaster.GetDomainClass().Id).Read(serializationContext, newParseMaster, reader);
				}
				else
				{
					global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Reads the embedded Decoders.
		/// </summary>
		private static void ReadTagParseHasDecodersInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, TagParse element, global::System.Xml.XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer newDecoderSerializer = serializationContext.Directory.GetSerializer(global::RalvoLin.TagParseLanguage.Decoder.DomainClassId);
				// Unlike ParseMaster, Decoders have no limit, so each recognized element becomes
				// another Decoder.
				global::RalvoLin.TagParseLanguage.Decoder newDecoder = newDecoderSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as global::RalvoLin.TagParseLanguage.Decoder;
				if (newDecoder != null)
				{
					// Adding to the live collection creates the TagParseHasDecoders link, so
					// Decoders keep the order in which they appear in the file.
					element.Decoders.Add(newDecoder);
					serializationContext.Directory.GetSerializer(newDecoder.GetDomainClass().Id).Read(serializationContext, newDecoder, reader);
				}
				else
				{
					global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Creates a TagParse, or an instance of a derived class, for the element the reader stands on.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Returns null when the result has already failed, when the reader is not on an
			// element, or when the tag is neither tagParse nor a known derived tag.
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			if (partition == null) throw new global::System.ArgumentNullException("partition");

			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string tag = reader.LocalName;
				if (string.Compare(tag, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built on the first tag that does not match and is reused on
					// later calls.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// For a derived tag, the derived class's serializer creates the instance. Its
					// serializer is cast to TagParseSerializer.
					if (derivedClasses.TryGetValue(tag, out derivedClassInfo) && derivedClassInfo != null)
					{
						TagParseSerializer tagSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as TagParseSerializer;
						element = tagSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Creates a TagParse with the Id the element gives, or a new one when it gives none.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idAttributeValue = reader.GetAttribute("Id");
			global::System.Guid id;
			try
			{
				// A missing or empty Id still yields an element, with a fresh Guid, and a
				// MissingId message is logged.
				if (string.IsNullOrEmpty(idAttributeValue))
				{
					id = global::System.Guid.NewGuid();
					TagParseLanguageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed string makes the Guid constructor throw. Both caught exceptions
					// log InvalidPropertyValue, and the method returns null, so no element is
					// created.
					id = new global::System.Guid(idAttributeValue);
				}

				return new global::RalvoLin.TagParseLanguage.TagParse(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (global::System.FormatException)
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAttributeValue);
			}
			catch (global::System.OverflowException)
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAttributeValue);
			}
			return null;
		}

		/// <summary>
		/// Builds the table from XML tag name to the concrete classes derived from TagParse.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Tags are compared with current-culture rules, the same rules used in ReadElements.
			derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo child in domainDataDirectory.GetDomainClass(TagParse.DomainClassId).AllDescendants)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(child.Id);
				// Abstract classes, classes with no serializer and serializers with an empty tag
				// are left out.
				if (!child.ImplementationClass.IsAbstract && serializer != null && !string.IsNullOrEmpty(serializer.XmlTagName))
				{
					// Dictionary.Add throws if two derived classes share a tag.
					derivedClasses.Add(serializer.XmlTagName, child);
				}
			}
		}

		/// <summary>
		/// Reads the root element: checks its dslVersion, then reads it.
		/// </summary>
		public override void ReadRootElement(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ISchemaResolver schemaResolver)
		{
			// If the version check marks the result failed, nothing is read.
			TagParseLanguageDiagramSerializer.CheckVersion(serializationContext, reader);
			if (!serializationContext.Result.Failed)
			{
				this.Read(serializationContext, element, reader);
			}
		}

		#endregion

		#region Monikers

		/// <summary>
		/// The root element has no moniker.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Returning null means no moniker is ever read for this class.
			return null;
		}

		/// <summary>
		/// The root element has no moniker.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Never reached through TryCreateMonikerInstance, which returns null first.
			throw new global::System.NotSupportedException();
		}

		#endregion

		#region Writing Methods

		/// <summary>
		/// The root element has no moniker.
		/// </summary>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// Logs a message instead of writing anything, since a TagParse cannot be referred to
			// by moniker.
			global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "TagParse");
		}

		/// <summary>
		/// Writes the root element with the dslVersion of this language.
		/// </summary>
		public override void WriteRootElement(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings = new global::Microsoft.VisualStudio.Modeling.RootElementSettings();
			rootElementSettings.Version = new global::System.Version("1.0.0.0");
			this.Write(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Writes a TagParse as &lt;tagParse&gt; with its Id and embedded elements.
		/// </summary>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			if (element == null) throw new global::System.ArgumentNullException("element");
			if (writer == null) throw new global::System.ArgumentNullException("writer");

			// The namespace is used only when it is given and not empty.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			// With null settings, as on a call that is not for the root, no dslVersion is written.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Format "D" gives 32 hex digits in hyphenated groups, which CreateInstance parses
			// back into the same Id.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));

			// After a failure the start tag and Id are still written, and WriteEndElement closes
			// the tag.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the embedded ParseMaster and Decoders of a TagParse.
		/// </summary>
		protected virtual void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			global::RalvoLin.TagParseLanguage.TagParse instance = element as global::RalvoLin.TagParseLanguage.TagParse;

			global::RalvoLin.TagParseLanguage.ParseMaster parseMaster = instance.ParseMaster;
			// The <parseMaster> wrapper is written only while a ParseMaster is linked. Its name
			// matches the one that ReadElements expects.
			if (!serializationContext.Result.Failed && parseMaster != null)
			{
				writer.WriteStartElement("parseMaster");
				serializationContext.Directory.GetSerializer(parseMaster.GetDomainClass().Id).Write(serializationContext, parseMaster, writer);
				writer.WriteEndElement();
			}

			// With no Decoders the wrapper is omitted, and reading a file without it leaves the
			// collection empty.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::RalvoLin.TagParseLanguage.TagParseHasDecoders> linksToDecoders = global::RalvoLin.TagParseLanguage.TagParseHasDecoders.GetLinksToDecoders(instance);
			if (!serializationContext.Result.Failed && linksToDecoders.Count > 0)
			{
				writer.WriteStartElement("decoders");
				foreach (global::RalvoLin.TagParseLanguage.TagParseHasDecoders embeddingRelationship in linksToDecoders)
				{
					// Stops writing further Decoders after a failure, but the wrapper's end tag is
					// still written.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					global::RalvoLin.TagParseLanguage.Decoder decoder = embeddingRelationship.Decoder;
					// Uses the serializer of each Decoder's actual class, so instances of derived
					// classes write their own tags.
					serializationContext.Directory.GetSerializer(decoder.GetDomainClass().Id).Write(serializationContext, decoder, writer);
				}
				writer.WriteEndElement();
			}
		}

		#endregion

		#region Qualified Name

		/// <summary>
		/// The qualified name of a TagParse is its Id.
		/// </summary>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			if (element == null) throw new global::System.ArgumentNullException("element");

			// The Id is formatted as in Write, so the qualified name equals the Id attribute.
			return element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// A TagParse needs no qualifier.
		/// </summary>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			if (element == null) throw new global::System.ArgumentNullException("element");

			// Always empty, since the Id alone identifies a TagParse.
			return string.Empty;
		}

		#endregion
	}
	#endregion
}
