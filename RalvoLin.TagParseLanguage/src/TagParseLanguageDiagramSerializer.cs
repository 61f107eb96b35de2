using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.ComponentModel; // For TypeDescriptor support.
using System.Collections.ObjectModel;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// Deserializes/serializes TagParseLanguageDiagram instances.
	/// </summary>
	public partial class TagParseLanguageDiagramSerializer : DiagramSerializer
	{
		#region Construction
		/// <summary>
		/// Constructs an instance of type TagParseLanguageDiagramSerializer.
		/// </summary>
		public TagParseLanguageDiagramSerializer()
		{
		}
		#endregion

		#region DomainClassXmlSerializer overrides.
		/// <summary>
		/// Gets the name of the Xml tag associated with this type.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]get { return "minimalLanguageDiagram"; }
		}

		/// <summary>
		/// Gets the name of the Xml tag that contains the value returned by GetMonikerName, if a subclass overrides GetMonikerName.
		/// </summary>
		/// <remarks>MonikerTagName is used when ReferenceMonikers are used for the root element.</remarks>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]get { return string.Empty; }
		}

		/// <summary>
		/// Gets the name of the attribute that is used to place the name of the object specialized by this XML serializer in 
		/// the context of the root element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]get { return string.Empty; }
		}

		/// <summary>
		/// Reads the XmlReader and initializes the model element.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext being used.</param>
		/// <param name="element">The element being initialized.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);

					// Read child relationship elements
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);

						// There might be superfluous characters in the stream. Skip over them.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Attempts to create a new model element instance using the specialization specified in an 
		/// Xml tag or if no specialization is specified creates an instance of the specialized type
		/// corresponding to this serializer.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext being used.</param>
		/// <param name="reader">The XmlReader which provides the context to create the instance from.</param>
		/// <param name="partition">The partition (real or transaction) to create the instance within.</param>
		/// <returns>ModelElement instance.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			ModelElement element = null;
			if (!(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element))
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					DomainClassInfo domainClassInfo = null;
					if (derivedClasses.TryGetValue(tagName, out domainClassInfo) && domainClassInfo != null)
					{
						TagParseLanguageDiagramSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as TagParseLanguageDiagramSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instance of the type this serializer is responsible for.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext being used.</param>
		/// <param name="reader">The source XmlReader.</param>
		/// <param name="partition">The partition (real or transient) to create the instance within.</param>
		/// <returns>A new instance of the type this serializer is responsible for.</returns>
		/// <remarks>Override this to do class-specific construction.</remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new TagParseLanguageDiagram(partition);
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(TagParseLanguageDiagram.DomainClassId);
			Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClassInfo.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					Type implementationClass = derivedClass.ImplementationClass;
					if(!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedClassSerializer != null)
						{
							string tagName = derivedClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								Debug.Assert(!this.derivedClasses.ContainsKey(tagName));
								this.derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}

		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Attempts to create a new model element instance using the specialization 
		/// specified in an Xml tag or if no specialization is specified creates an instance of the specialized type
		/// corresponding to the serializer itself.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext being used.</param>
		/// <param name="reader">The XmlReader which provides the context to create the instance from.</param>
		/// <param name="sourceRolePlayer">The model element related to the moniker via the specified kind of relationship.</param>
		/// <param name="relDomainClassId">The Guid of the relationship.</param>
		/// <param name="partition">The partition in which to create the moniker.</param>
		/// <returns></returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			Moniker moniker = null;
			if (!(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element))
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo domainClassInfo = null;
					if (derivedClassMonikers.TryGetValue(tagName, out domainClassInfo) && domainClassInfo != null)
					{
						TagParseLanguageDiagramSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as TagParseLanguageDiagramSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates an instance of the moniker type this serializer is responsible for.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext being used.</param>
		/// <param name="reader">The source XmlReader.</param>
		/// <param name="sourceRolePlayer">The model element related to the moniker via the specified kind of relationship.</param>
		/// <param name="relDomainClassId">The Guid of the relationship.</param>
		/// <param name="partition">The partition in which to create the moniker.</param>
		/// <returns>A new instance of the type this serializer is responsible for.</returns>
		/// <remarks>Override this to do class-specific construction.</remarks>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
		    // RootElement has no moniker.
		    throw new NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(TagParseLanguageDiagram.DomainClassId);
			Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClassInfo.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedClassSerializer != null)
					{
						string tagName = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(tagName));
							this.derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}

		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		#region DomainXmlSerializer overrides.
		/// <summary>
		/// Writes the moniker associated with the specified element. Overriddes should write an Xml tag derived from MonikerTagName.
		/// The written Xml will then be re-read by TryCreateMonikerInstance.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext the serialziation is occurring within.</param>
		/// <param name="element">The element that the moniker will be written for.</param>
		/// <param name="writer">The XmlWriter instance to write to.</param>
		/// <param name="sourceRolePlayer">The source of any relationship that may need to be traversed to find the element.</param>
		/// <param name="relSerializer">The DomainClass serializer for the relationship, or null if the relationship has no properties or child role players to serialize.</param>
		/// <remarks>The default implementation assumes that your model will have a unique name for elements, and any renames will propogate to all referencers. This should cover a wide range of scenarios, in which case you only need to override GetMonikerName. If GetMonikerName cannot return a unique value given reflection based serialization, then you can override WriteMoniker/TryCreateMonikerInstance to write your value as you desire.</remarks>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			TagParseLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "TagParseLanguageDiagram");
		}

		/// <summary>
		/// Writes the XmlWriter with the type and a reference to the instance for the specific type this serializer is responsible for.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext the serialziation is occurring within.</param>
		/// <param name="element">The instance that will be written.</param>
		/// <param name="writer">The XmlWriter instance to write to.</param>
		/// <param name="rootElementSettings">Settings for any attributes or other settings to emit for the root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace)) writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else writer.WriteStartElement(this.XmlTagName);
			if (rootElementSettings != null && rootElementSettings.Version != null) writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculates the qualified name of the element from its embedding parent.
		/// </summary>
		/// <param name="directory">The directory of serializers.</param>
		/// <param name="element">The element whose qualified name is calculated.</param>
		/// <returns>The qualified name, or an empty string if the element is not embedded.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			TagParseLanguageDiagram instance = element as TagParseLanguageDiagram;
			Debug.Assert(instance != null, "Expecting an instance of TagParseLanguageDiagram!");

			ModelElement container = DomainClassInfo.FindEmbeddingElement(instance);
			if (container != null)
			{
				DomainClassXmlSerializer containerSerializer = directory.GetSerializer(container.GetDomainClass().Id);
				Debug.Assert(containerSerializer != null, "Cannot find serializer for " + container.GetDomainClass().Name + "!");
				return containerSerializer.CalculateQualifiedName(directory, container);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the moniker qualifier of the element from its embedding parent.
		/// </summary>
		/// <param name="directory">The directory of serializers.</param>
		/// <param name="element">The element whose moniker qualifier is requested.</param>
		/// <returns>The moniker qualifier, or an empty string if the element is not embedded.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			TagParseLanguageDiagram instance = element as TagParseLanguageDiagram;
			Debug.Assert(instance != null, "Expecting an instance of TagParseLanguageDiagram!");

			ModelElement container = DomainClassInfo.FindEmbeddingElement(instance);
			if (container != null)
			{
				DomainClassXmlSerializer containerSerializer = directory.GetSerializer(container.GetDomainClass().Id);
				Debug.Assert(containerSerializer != null, "Cannot find serializer for " + container.GetDomainClass().Name + "!");
				return containerSerializer.GetMonikerQualifier(directory, container);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Reads the XmlReader and initializes the model element.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext being used.</param>
		/// <param name="element">The element being initialized.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		/// <param name="schemaResolver">The ISchemaResolver to use for schema resolution.</param>
		public override void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			CheckVersion(serializationContext, reader);
			if (!serializationContext.Result.Failed)
			{
				if (schemaResolver != null)
				{
					string targetNamespace = reader.NamespaceURI;
					if (!string.IsNullOrEmpty(targetNamespace))
					{
						IList<string> schemaLocations = schemaResolver.ResolveSchema(targetNamespace);
						if (schemaLocations != null && schemaLocations.Count > 0)
						{
							if (schemaLocations.Count > 1)
							{
								TagParseLanguageSerializationBehaviorSerializationMessages.AmbiguousSchema(serializationContext, reader, targetNamespace, schemaLocations[0]);
							}
							XmlSchemaSet schemaSet = new XmlSchemaSet(reader.NameTable);
							schemaSet.Add(targetNamespace, schemaLocations[0]);
							XmlReaderSettings settings = new XmlReaderSettings();
							settings.ConformanceLevel = ConformanceLevel.Auto;
							settings.ValidationType = ValidationType.Schema;
							settings.Schemas = schemaSet;
							TagParseLanguageSerializationBehaviorSchemaValidationCallback callback = new TagParseLanguageSerializationBehaviorSchemaValidationCallback(serializationContext);
							settings.ValidationEventHandler += new ValidationEventHandler(callback.Handler);
							using (XmlReader validatingReader = XmlReader.Create(reader, settings))
							{
								callback.Reader = validatingReader;
								this.Read(serializationContext, element, validatingReader);
							}
							return;
						}
						else
						{
							TagParseLanguageSerializationBehaviorSerializationMessages.NoSchema(serializationContext, reader, targetNamespace);
						}
					}
				}
				this.Read(serializationContext, element, reader);
			}
		}

		/// <summary>
		/// Writes the root element with the current format version.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext the serialziation is occurring within.</param>
		/// <param name="element">The instance that will be written.</param>
		/// <param name="writer">The XmlWriter instance to write to.</param>
		public override void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			RootElementSettings rootElementSettings = new RootElementSettings();
			rootElementSettings.Version = new Version("1.0.0.0");
			this.Write(serializationContext, element, writer, rootElementSettings);
		}

		internal static void CheckVersion(SerializationContext serializationContext, XmlReader reader)
		{
			Version dslVersion = new Version("1.0.0.0");
			string attributeValue = reader.GetAttribute("dslVersion");
			if (attributeValue != null)
			{
				try
				{
					Version dslVersionFound = new Version(attributeValue);
					if (dslVersionFound != dslVersion)
					{
						TagParseLanguageSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, dslVersion, dslVersionFound);
					}
				}
				catch (System.ArgumentException)
				{
					TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), attributeValue);
				}
				catch (System.FormatException)
				{
					TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), attributeValue);
				}
				catch (System.OverflowException)
				{
					TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), attributeValue);
				}
			}
		}

		private sealed class TagParseLanguageSerializationBehaviorSchemaValidationCallback
		{
			internal TagParseLanguageSerializationBehaviorSchemaValidationCallback(SerializationContext serializationContext)
			{
				Debug.Assert(serializationContext != null);
				this.serializationContext = serializationContext;
			}
			internal XmlReader Reader
			{
				[DebuggerStepThrough]
				set
				{
					this.reader = value;
				}
			}
			internal void Handler(object sender, ValidationEventArgs e)
			{
				Debug.Assert(serializationContext != null);
				if (serializationContext != null) TagParseLanguageSerializationBehaviorSerializationMessages.SchemaValidationError(serializationContext, reader, e.Message);
			}
			private SerializationContext serializationContext;
			private XmlReader reader;
		}
		#endregion
	}
}
