namespace RalvoLin.TagParseLanguage
{
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using System.Diagnostics;

	/// <summary>
	/// Provides XmlSerializer support for the <see cref="TagParseHasDecoders"/> domain relationship instances.
	/// <seealso cref="TagParseHasDecoders"/>
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
	public class TagParseHasDecodersSerializer : DomainRelationshipXmlSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Initializes a new instance of <see cref="TagParseHasDecodersSerializer"/>
		/// </summary>
		public TagParseHasDecodersSerializer()
		{
		}

		#region DomainXmlSerializer Members

		/// <summary>
		/// The XmlTagName for this element (&quot;tagParseHasDecoders&quot;).
		/// </summary>
		/// <value>The XmlTagName for <see cref="TagParseHasDecodersSerializer"/> is &quot;tagParseHasDecoders&quot;.</value>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "tagParseHasDecoders"; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Reads a model element from the specified XmlReader.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="element">an instance of <see cref="TagParseHasDecoders"/>.</param>
		/// <param name="reader">The reader used to create the element.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					ReadTargetRolePlayer(serializationContext, element, reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					TagParseLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TagParseHasDecoders");
				}
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the target element associated to the current relationship.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="element">an instance of <see cref="TagParseHasDecoders"/></param>
		/// <param name="reader">The reader used to deserialize the option.</param>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters.", MessageId = "Microsoft.VisualStudio.Modeling.RoleAssignment.set_ElementTypeId(System.Object,System.Guid)")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			ModelElement childByType = null;
			// Get the concrete serializer for the Decoder class
			// Local destination Role Player declaration: Target (Decoder)
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(global::RalvoLin.TagParseLanguage.Decoder.DomainClassId);
			Debug.Assert(targetSerializer != null, "Cannot find serializer for Decoder!");
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				childByType = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (childByType != null)
				{
					DomainRoleInfo.SetRolePlayer(element as ElementLink, global::RalvoLin.TagParseLanguage.TagParseHasDecoders.DecoderDomainRoleId, childByType);
					// Read the role player into the model
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(childByType.GetDomainClass().Id);
					Debug.Assert(serializer != null, "Cannot find serializer for " + childByType.GetDomainClass().Name + "!");
					serializer.Read(serializationContext, childByType, reader);
					break;
				}
				TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			if (childByType == null)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TagParseHasDecoders");
			}
		}

		/// <summary>
		/// Reads a model element from the low-level properties included as XML attributes of the XML element under consideration.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="element">an instance of <see cref="TagParseHasDecoders"/>.</param>
		/// <param name="reader">The reader used to create the element.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		#region DomainClass Properties Code Generation
		/// <summary>
		/// Dispatches the serialization of a composite child model element of an element of class <see c="TagParseHasDecoders"/> from its XML serialization form in some input XML.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="element">an instance of <see cref="TagParseHasDecoders"/>.</param>
		/// <param name="reader">The reader used to deserialize the child model element.</param>
		/// <remarks>
		/// Ignores embedded model elements (not singleton or a list) for which no child serializers are generated.
		/// </remarks>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		#endregion

		/// <summary>
		/// Creates the TagParseHasDecoders instance from the specified XmlReader.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="reader">The XmlReader to use.</param>
		/// <param name="partition">The partition into which the new link will go.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// <see cref="DomainXmlSerializer.TryCreateDerivedInstance"/>
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>
		/// Determines if the TagParseHasDecoders instance can be created from the specified XmlReader.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="reader">The XmlReader to use.</param>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement modelElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string s = reader.LocalName;
				if (!derivedTypesOnly && string.Compare(s, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					modelElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// check to see if it is an instance of a derived domain class
					if (this.derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClasses != null);
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClasses.TryGetValue(s, out derivedClassInfo) && derivedClassInfo != null)
					{
						TagParseHasDecodersSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as TagParseHasDecodersSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");
						modelElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return modelElement;
		}

		/// <summary>
		/// Creates an empty instance of <see cref="TagParseHasDecoders"/>.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new RalvoLin.TagParseLanguage.TagParseHasDecoders(partition,
				RoleAssignment.CreatePlaceholderRoleAssignment(global::RalvoLin.TagParseLanguage.TagParseHasDecoders.TagParseDomainRoleId),
				RoleAssignment.CreatePlaceholderRoleAssignment(global::RalvoLin.TagParseLanguage.TagParseHasDecoders.DecoderDomainRoleId)
			);
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(TagParseHasDecoders.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					Type implementationClass = derivedClass.ImplementationClass;
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedSerializer != null)
						{
							string xmlTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								Debug.Assert(!this.derivedClasses.ContainsKey(xmlTagName));
								this.derivedClasses.Add(xmlTagName, derivedClass);
							}
						}
					}
					else
					{
						// we only need to consider concrete types that we actually need to instantiate
					}
				}
			}
		}

		/// <summary>
		/// Determines if the TagParseHasDecoders instance can be created from the specified XmlReader.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="reader">The XmlReader to use.</param>
		/// <param name="sourceRolePlayer">The source role player.</param>
		/// <param name="relDomainClassId">The domain class id for the implementing domain relationship.</param>
		/// <param name="partition">The partition into which the new link will go.</param>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string s = reader.LocalName;
				if (string.Compare(s, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// check to see if it is an instance of a derived domain class
					if (this.derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClassMonikers != null);
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(s, out derivedClassInfo) && derivedClassInfo != null)
					{
						TagParseHasDecodersSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as TagParseHasDecodersSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates an empty instance of <see cref="TagParseHasDecoders"/>.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="reader">The XmlReader to use.</param>
		/// <param name="sourceRolePlayer">The source role player.</param>
		/// <param name="relDomainClassId">The domain class id for the implementing domain relationship.</param>
		/// <param name="partition">The partition into which the new link will go.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(TagParseHasDecoders.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(monikerTagName));
							this.derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}

		#endregion

		#region DomainSerializer Members

		/// <summary>Reports that the relationship cannot be written as a moniker.</summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			TagParseLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "TagParseHasDecoders");
		}

		#endregion

		#region SerializationMiscellaneous
		/// <summary>
		/// Writing the element is not supported.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes the specified extension as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="element">an instance of <see cref="TagParseHasDecoders"/>.</param>
		/// <param name="writer">An XmlWriter to write with.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		#region DomainClass Properties Code Generation
		/// <summary>
		/// Writes embedded domain model elements.
		/// </summary>
		/// <param name="serializationContext">Ambient data for a serialization operation</param>
		/// <param name="element">an instance of <see cref="TagParseHasDecoders"/>.</param>
		/// <param name="writer">An XmlWriter to write with.</param>
		/// <remarks>
		/// Ignores embedded elements for which no serializers are generated.
		/// </remarks>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		#endregion
		#endregion

		/// <summary>
		/// Calculates a qualified name for the given model element.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			TagParseHasDecoders link = element as TagParseHasDecoders;
			Debug.Assert(link != null, "Expecting an instance of TagParseHasDecoders!");
			ModelElement tagParse = link.TagParse;
			if (tagParse != null)
			{
				DomainClassXmlSerializer sourceSerializer = directory.GetSerializer(tagParse.GetDomainClass().Id);
				Debug.Assert(sourceSerializer != null, "Cannot find serializer for " + tagParse.GetDomainClass().Name + "!");
				return sourceSerializer.CalculateQualifiedName(directory, tagParse);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the moniker qualifier for the given model element.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			TagParseHasDecoders link = element as TagParseHasDecoders;
			Debug.Assert(link != null, "Expecting an instance of TagParseHasDecoders!");
			ModelElement tagParse = link.TagParse;
			if (tagParse != null)
			{
				DomainClassXmlSerializer sourceSerializer = directory.GetSerializer(tagParse.GetDomainClass().Id);
				Debug.Assert(sourceSerializer != null, "Cannot find serializer for " + tagParse.GetDomainClass().Name + "!");
				return sourceSerializer.GetMonikerQualifier(directory, tagParse);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary> XML base elements (SerializesId) do NOT emit x-m-id</summary>
		public override bool SerializesId
		{
			get { return false; }
		}

		/// <summary> Serialization uses expanded form with type hierarchy (Yes) or not (No)</summary>
		public override bool UsesFullForm
		{
			get { return false; }
		}
	}
}
