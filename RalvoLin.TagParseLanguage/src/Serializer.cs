namespace RalvoLin.TagParseLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	#region DecoderConnectorSerializer
	/// <summary>
	/// Serializer for DecoderConnector.
	/// </summary>
	/// <remarks>
	/// This serializer serializes an element of type DecoderConnector.
	/// </remarks>
	public class DecoderConnectorSerializer : BinaryLinkShapeSerializer
	{
		#region Fields
		/// <summary>
		/// Hashtable mapping XML tag names to serializers for derived relationships.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Hashtable mapping Moniker tag names to serializers for derived relationships.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of DecoderConnectorSerializer.
		/// </summary>
		public DecoderConnectorSerializer()
			: base()
		{
		}
		#endregion

		/// <summary>
		/// Gets the XML tag name to use for elements of type DecoderConnector.
		/// </summary>
		/// <value>The string "decoderConnector"</value>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "decoderConnector"; }
		}

		/// <summary>
		/// Gets the Moniker tag name to use for elements of type DecoderConnector
		/// when such an element needs to be serialized using its Moniker.
		/// </summary>
		/// <value>This serializer always returns string.Empty.</value>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the name of the Moniker attribute of an embedding serializer that refers to elements of type DecoderConnector.
		/// </summary>
		/// <value>This serializer always returns string.Empty.</value>
		/// <remarks>
		/// In order for a Moniker to be written or read, there needs to be an
		/// XML attribute that holds it. This property returns the name that
		/// attribute should have on the embedding element.
		/// </remarks>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		#region Read Methods

		/// <summary>
		/// Reads an element of the current type: DecoderConnector.
		/// </summary>
		/// <param name="serializationContext">The serialization context that holds the SerializationResult.</param>
		/// <param name="element">The DecoderConnector being read.</param>
		/// <param name="reader">
		/// Where to read the XML from. The reader should be positioned
		/// on the XML element that describes an instance of type
		/// DecoderConnector on entry. The reader is not closed by
		/// this method.
		/// </param>
		/// <remarks>
		/// If the method is successful, the SerializationResult member of serializationContext
		/// will not be marked as failed.
		/// </remarks>
		/// <exception type="System.ArgumentNullException">serializationContext is null.</exception>
		/// <exception type="System.ArgumentNullException">element is null.</exception>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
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

			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if ((!serializationContext.Result.Failed && !reader.EOF) && (reader.NodeType == System.Xml.XmlNodeType.Element))
						{
							// We get here when the element being deserialized contains an element
							// that this version of the code doesn't recognize. It is possible that
							// the element was written by a later version of the code. In that case,
							// the best we can do is skip it.
							TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Creates an instance of DecoderConnector.
		/// </summary>
		/// <param name="serializationContext">The serialization context that holds the SerializationResult.</param>
		/// <param name="reader">Where to read the XML from.</param>
		/// <param name="partition">Partition to create the element in.</param>
		/// <returns>
		/// Returns an instance of DecoderConnector, a
		/// derivation of DecoderConnector, or null if no element
		/// could be created.
		/// </returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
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

			ModelElement element = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (System.String.Compare(localName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Check if this element is for a derived type.
					if (this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					
					System.Diagnostics.Debug.Assert(this.derivedClasses != null);
					DomainClassInfo eligibleClass = null;
					if (this.derivedClasses.TryGetValue(localName, out eligibleClass) && eligibleClass != null)
					{
						DecoderConnectorSerializer derivedSerializer = serializationContext.Directory.GetSerializer(eligibleClass.Id) as DecoderConnectorSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + eligibleClass.Name + "!");
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Creates an instance of DecoderConnector.
		/// </summary>
		/// <param name="serializationContext">The serialization context that holds the SerializationResult.</param>
		/// <param name="reader">Where to read the XML from.</param>
		/// <param name="partition">Partition to create the element in.</param>
		/// <returns>
		/// Returns an instance of DecoderConnector
		/// </returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			return new DecoderConnector(partition);
		}

		/// <summary>
		/// Generates a lookup table from XML tag name to serializer for all of the
		/// classes derived from DecoderConnector.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory to get class information from.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);

			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(DecoderConnector.DomainClassId);
			System.Diagnostics.Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					System.Type implClass = descendant.ImplementationClass;
					if (!implClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (derivedSerializer != null)
						{
							string qName = derivedSerializer.XmlTagName;

							if (!string.IsNullOrEmpty(qName))
							{
								System.Diagnostics.Debug.Assert((!this.derivedClasses.ContainsKey(qName)));
								this.derivedClasses.Add(qName, descendant);
							}
						}
					}
					else
					{
						// Since the class is abstract, we don't want to include its serializer in the hash table.
					}
				}
			}
		}
		#endregion

		#region MonikerResolver Methods
		/// <summary>
		/// Looks up the moniker in the .
		/// </summary>
		/// <param name="serializationContext">The serialization context that holds the SerializationResult.</param>
		/// <param name="reader">Where to read the XML from.</param>
		/// <param name="sourceRolePlayer">The sourceRolePlayer of the link.</param>
		/// <param name="relDomainClassId">The relDomainClassId to search in.</param>
		/// <param name="partition">The partition to create the element in.</param>
		/// <returns>
		/// Returns the appropriate Moniker determined by the closest match to the given name.
		/// </returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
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

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// No embedding is allowed. So we are expecting an element that
				// specifies a reference to the element.
				if (System.String.Compare(localName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check if this element is for a derived type.
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					System.Diagnostics.Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo eligibleClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out eligibleClass) && eligibleClass != null)
					{
						DecoderConnectorSerializer derivedSerializer = serializationContext.Directory.GetSerializer(eligibleClass.Id) as DecoderConnectorSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + eligibleClass.Name + "!");
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Generates and adds a Moniker to a given element (DecoderConnector).
		/// </summary>
		/// <param name="serializationContext">The serialization context that holds the SerializationResult.</param>
		/// <param name="reader">Where to read the XML from.</param>
		/// <param name="sourceRolePlayer">The relationship source.</param>
		/// <param name="relDomainClassId">The relationship DomainClassId.</param>
		/// <param name="partition">The partition to create the element in.</param>
		/// <returns>
		/// Returns an instance of the desired Moniker or null if no instance
		/// could be created.
		/// </returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			// No monikers are generated for this element.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Generates a lookup table from Moniker tag name to serializer for all of the
		/// link derived from this link.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory to get link information from.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);

			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(DecoderConnector.DomainClassId);
			System.Diagnostics.Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (derivedSerializer != null)
					{
						string qName = derivedSerializer.MonikerTagName;

						if (!string.IsNullOrEmpty(qName))
						{
							System.Diagnostics.Debug.Assert((!this.derivedClassMonikers.ContainsKey(qName)));
							this.derivedClassMonikers.Add(qName, descendant);
						}
					}
				}
			}
		}
		#endregion

		#region Write Methods
		/// <summary>
		/// Writes a Moniker for the given DecoderConnector element.
		/// This serializer never allows Monikerization.
		/// </summary>
		/// <param name="serializationContext">The serialization context that holds the SerializationResult.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">
		/// Where to write the XML to. The method should be written to the
		/// writer being positioned at the element that switched to to mean
		/// serialization. On exit, the writer should be positioned at the end
		/// of the same element. In other words, the method should
		/// not add child elements in the schema element namespace.
		/// </param>
		/// <param name="sourceRolePlayer">Source of the relationship that references the element.</param>
		/// <param name="relSerializer">Serializer of the relationship to the element.</param>
		/// <remarks>
		/// If this method is not overridden it defaults to writing a partial Moniker,
		/// expecting to get qualified by the parent element.
		/// </remarks>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			TagParseLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DecoderConnector");
		}

		/// <summary>
		/// Writes an element of the current type: DecoderConnector.
		/// </summary>
		/// <param name="serializationContext">The serialization context that holds the SerializationResult.</param>
		/// <param name="element">The DecoderConnector being written.</param>
		/// <param name="writer">
		/// Where to write the XML from. The method should be written to the
		/// writer being positioned at the element that switched to to mean
		/// serialization. On exit, the writer should be positioned at the end
		/// of the same element. In other words, the method should
		/// not add child elements in the schema element namespace.
		/// </param>
		/// <param name="rootElementSettings">
		/// RootElementSettings for element. This is used to ensure that the current
		/// serializer is referring to the current domain model (i.e. confirms that
		/// the version being serialized is the current version).
		/// </param>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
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
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Avoid attempting to serialize if we get any errors
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			
			writer.WriteEndElement();
		}
		#endregion

		/// <summary>
		/// Calculates the fully qualified name of the specified element.
		/// </summary>
		/// <remarks>
		/// This method is required for unit test support for serializing individual
		/// elements. The default auto-generated implementation does not give
		/// you a qualifier for "rooted" relationships (relationships that
		/// have from a child to the root of the model). You only need to
		/// implement this if you intend to test the serialization of
		/// individual elements from this Domain Model.
		/// </remarks>
		/// <param name="directory">Directory to find serializers</param>
		/// <param name="element">Element to get qualified name for</param>
		/// <returns>Qualified name of the element</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new System.ArgumentNullException("element");

			DecoderConnector instance = element as DecoderConnector;
			System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of DecoderConnector!");

			// For embedding relationship, we can always get qualification from the embedding parent.
			ModelElement embeddingParent = DomainClassInfo.FindEmbeddingElement(instance);
			if (embeddingParent != null)
			{
				DomainClassXmlSerializer parentSerializer = directory.GetSerializer(embeddingParent.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(parentSerializer != null, "Cannot find serializer for " + embeddingParent.GetDomainClass().Name + "!");
				return parentSerializer.CalculateQualifiedName(directory, embeddingParent);
			}

			// If we get here, we cannot find a name with which to "qualify" the current element.
			// It is okay in some cases, so we default to returning empty string. If this is not
			// the case, please override the method to calculate the qualified name appropriately.
			return string.Empty;
		}
		/// <summary>
		/// Gets the qualifier of the moniker to use instead of the full qualified name.
		/// </summary>
		/// <remarks>
		/// If this element does not need to be qualified, please return string.Empty.
		/// 
		/// This method is required for unit test support for serializing individual
		/// elements. The default auto-generated implementation does not give
		/// you a qualifier for "rooted" relationships (relationships that
		/// have from a child to the root of the model). You only need to
		/// implement this if you intend to test the serialization of
		/// individual elements from this Domain Model.
		/// </remarks>
		/// <param name="directory">Directory to find serializers</param>
		/// <param name="element">Element to get qualifier for</param>
		/// <returns>Qualified of the element</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new System.ArgumentNullException("element");
			DecoderConnector instance = element as DecoderConnector;
			System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of DecoderConnector!");

			// For embedding relationship, we can always get qualification from the embedding parent.
			ModelElement embeddingParent = DomainClassInfo.FindEmbeddingElement(instance);
			if (embeddingParent != null)
			{
				DomainClassXmlSerializer parentSerializer = directory.GetSerializer(embeddingParent.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(parentSerializer != null, "Cannot find serializer for " + embeddingParent.GetDomainClass().Name + "!");
				return parentSerializer.GetMonikerQualifier(directory, embeddingParent);
			}

			// If we get here, we cannot find a name with which to "qualify" the current element.
			// It is okay in some cases, so we default to returning empty string. If this is not
			// the case, please override the method to calculate the qualified name appropriately.
			return string.Empty;
		}
	}
	#endregion
	#region TagParseLanguageSerializationBehaviorBase
	/// <summary>
	/// SerializationBehavior for the Tag Parsing Language.
	/// </summary>
	public abstract class TagParseLanguageSerializationBehaviorBase : DomainXmlSerializationBehavior
	{
		#region Fields
		/// <summary>
		/// List of all serializer types for the domain model.
		/// </summary>
		private static System.Collections.Generic.List<DomainXmlSerializerDirectoryEntry> serializerTypes;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of TagParseLanguageSerializationBehaviorBase.
		/// </summary>
		protected TagParseLanguageSerializationBehaviorBase()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets a list of serializer types for the domain model.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected virtual System.Collections.ObjectModel.ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> CustomSerializerTypes
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return null; }
		}

		/// <summary>
		/// Gets all serializers of the domain model, followed by any custom serializers.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public override System.Collections.ObjectModel.ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers
		{
			get
			{
				if (serializerTypes == null)
				{
					System.Collections.ObjectModel.ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> customSerializers = CustomSerializerTypes;
					int customCount = (customSerializers == null) ? 0 : customSerializers.Count;

					serializerTypes = new System.Collections.Generic.List<DomainXmlSerializerDirectoryEntry>(10 + customCount);
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(TagParse.DomainClassId, typeof(TagParseSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ParseMaster.DomainClassId, typeof(ParseMasterSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(Decoder.DomainClassId, typeof(DecoderSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(TagParseHasParseMaster.DomainClassId, typeof(TagParseHasParseMasterSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(TagParseHasDecoders.DomainClassId, typeof(TagParseHasDecodersSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ParseMasterReferencesDecoders.DomainClassId, typeof(ParseMasterReferencesDecodersSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(ParseManagerShape.DomainClassId, typeof(ParseManagerShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DecoderShape.DomainClassId, typeof(DecoderShapeSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(DecoderConnector.DomainClassId, typeof(DecoderConnectorSerializer)));
					serializerTypes.Add(new DomainXmlSerializerDirectoryEntry(TagParseLanguageDiagram.DomainClassId, typeof(TagParseLanguageDiagramSerializer)));

					if (customCount > 0)
					{
						serializerTypes.AddRange(customSerializers);
					}
				}

				return serializerTypes.AsReadOnly();
			}
		}
		#endregion
	}
	#endregion
	#region TagParseLanguageSerializationBehavior
	/// <summary>
	/// This is the top level serialization behavior for the executing domain model.
	/// </summary>
	public sealed class TagParseLanguageSerializationBehavior : TagParseLanguageSerializationBehaviorBase
	{
		#region Singleton Surface
		/// <summary>
		/// The singleton instance.
		/// </summary>
		private static TagParseLanguageSerializationBehavior instance;

		/// <summary>
		/// Gets the singleton instance of the TagParseLanguageSerializationBehavior class.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static TagParseLanguageSerializationBehavior Instance
		{
			get
			{
				if (TagParseLanguageSerializationBehavior.instance == null)
					TagParseLanguageSerializationBehavior.instance = new TagParseLanguageSerializationBehavior();
				return TagParseLanguageSerializationBehavior.instance;
			}
		}
		/// <summary>
		/// Private constructor. Enforcing the singleton pattern.
		/// </summary>
		private TagParseLanguageSerializationBehavior()
		{
		}

		#endregion
	}
	#endregion
	#region TagParseLanguageSerializationBehaviorMonikerResolver
	/// <summary>
	/// Basic moniker resolver class used for testing moniker resolution after deserializing instances of classes
	/// from the TagParseLanguage DomainModel.
	/// </summary>
	public class TagParseLanguageSerializationBehaviorMonikerResolver : SimpleMonikerResolver
	{
		#region Fields
		/// <summary>
		/// Serializer directory for obtaining class/domain element - specific information.
		/// </summary>
		private DomainXmlSerializerDirectory directory;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the TagParseLanguageSerializationBehaviorMonikerResolver class.
		/// </summary>
		/// <param name="store">A Store.</param>
		/// <param name="directory"> The DomainXmlSerializerDirectory.</param>
		/// <exception cref="System.ArgumentNullException">directory is null.</exception>
		public TagParseLanguageSerializationBehaviorMonikerResolver(Store store, DomainXmlSerializerDirectory directory)
			: base(store)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null)
				throw new System.ArgumentNullException("directory");

			this.directory = directory;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Determines whether the specified DomainClassInfo can be monikerized.
		/// </summary>
		/// <param name="domainClassInfo">The DomainClassInfo to check.</param>
		/// <returns>True if instances can be referred to by moniker, otherwise false.</returns>
		protected override bool CanBeMonikerized(DomainClassInfo domainClassInfo)
		{
			if (this.IsDisposed || directory == null || domainClassInfo == null) return false;

			DomainClassXmlSerializer instanceSerializer = directory.GetSerializer(domainClassInfo.Id);
			return (instanceSerializer != null) ? !string.IsNullOrEmpty(instanceSerializer.MonikerTagName) : false;
		}

		/// <summary>
		/// Calculates the moniker qualifier for the specified element.
		/// </summary>
		/// <param name="mel">The element to calculate.</param>
		/// <returns>A qualifier.</returns>
		protected override string CalculateQualifiedName(ModelElement mel)
		{
			if (this.IsDisposed || directory == null || mel == null) return string.Empty;

			string qualifiedName = string.Empty;
			DomainClassXmlSerializer instanceSerializer = directory.GetSerializer(mel.GetDomainClass().Id);
			if (instanceSerializer != null)
				qualifiedName = instanceSerializer.CalculateQualifiedName(directory, mel);

			return qualifiedName;
		}

		/// <summary>
		/// Called when a moniker cannot be resolved.
		/// </summary>
		/// <param name="serializationResult">Serialization results.</param>
		/// <param name="moniker">The unresolved moniker.</param>
		protected override void OnUnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
		{
			if (serializationResult != null)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.UnresolvedMoniker(serializationResult, moniker);
			}
		}

		/// <summary>
		/// Called when a moniker resolves to a link that is already associated with the link being deserialized.
		/// </summary>
		/// <param name="serializationResult">Serialization results.</param>
		/// <param name="moniker">The unresolved moniker.</param>
		protected override void OnMonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
			if (serializationResult != null)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.MonikerResolvedToDuplicateLink(serializationResult, moniker);
			}

			base.OnMonikerResolvedToDuplicateLink(serializationResult, moniker);
		}

		/// <summary>
		/// Called when a reference are deserialized and resolved to two or more model elements.
		/// </summary>
		/// <param name="context">The deserialization context.</param>
		/// <param name="moniker">The moniker value that is ambiguous.</param>
		/// <param name="element1">One of the matching model elements.</param>
		/// <param name="element2">One of the matching model elements.</param>
		protected override void OnAmbiguousMoniker(SerializationContext context, string moniker, ModelElement element1, ModelElement element2)
		{
			if (context != null)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.AmbiguousMoniker(context, moniker, element1, element2);
			}

			base.OnAmbiguousMoniker(context, moniker, element1, element2);
		}

		/// <summary>
		/// Gets the message to use in an exception when a restart fails due to unresolved monikers.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override string UnresolvedMonikerExceptionMessage
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return TagParseLanguageSerializationBehaviorSerializationMessages.ResourceManager.GetString("CannotOpenDocument");  }
		}
		#endregion
	}
	#endregion
}
