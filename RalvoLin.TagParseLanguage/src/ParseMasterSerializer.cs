/*
 * Reads and writes ParseMaster model elements as XML. A full element has the tag "parseMaster"
 * with Id, tagName and messageLength attributes and an optional "decoders" child that holds
 * references to Decoder elements. Read takes the attributes first, while the reader sits on the
 * start tag, and then walks the child elements. Every step checks
 * serializationContext.Result.Failed, so one reported failure stops further processing but still
 * lets the reader move past the element. TryCreateInstance and TryCreateMonikerInstance pick a
 * serializer by tag, either this one or one for a descendant class, through two tag tables that
 * are built lazily. Write emits the Id, any attribute that differs from its default, and the
 * decoder links; plain links are written as short monikers whose Id is the Guid from
 * CalculateQualifiedName.
 */
namespace RalvoLin.TagParseLanguage
{
	#region Class ParseMasterSerializer

	public partial class ParseMasterSerializer : global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer
	{
		#region Fields

		/// <summary>
		/// Maps the XML tag of each non-abstract descendant of ParseMaster that has a serializer
		/// with a non-empty tag to its DomainClassInfo. It stays null until TryCreateInstance first
		/// meets a tag other than "parseMaster", is built once, and is then reused for the life of
		/// this serializer instance.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same kind of map as derivedClasses, but keyed by moniker tag names and built lazily by
		/// TryCreateMonikerInstance. Unlike derivedClasses, abstract descendants are not filtered
		/// out.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of <see cref="ParseMasterSerializer"/>.
		/// </summary>
		public ParseMasterSerializer()
			: base()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Xml tag name for instances of the domain class handled by this serializer.
		/// </summary>
		public override string XmlTagName
		{
			// Write emits this element name and TryCreateInstance matches it, so changing it
			// changes the file format: files that use the old tag would no longer be recognized as
			// ParseMaster.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "parseMaster"; }
		}

		/// <summary>
		/// Gets the Xml tag name for monikers of instances of the domain class handled by this serializer.
		/// </summary>
		public override string MonikerTagName
		{
			// WriteMoniker writes this tag and TryCreateMonikerInstance compares incoming tags
			// against it.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "parseMasterMoniker"; }
		}

		/// <summary>
		/// Gets the serialization name of the moniker in this serializer's Xml tag.
		/// </summary>
		public override string MonikerAttributeName
		{
			// Attribute that holds the referenced element's Guid inside a moniker. Both
			// WriteMoniker and CreateMonikerInstance use it. The full element's own Id attribute
			// is read in CreateInstance through the literal "Id", not through this property.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}

		#endregion

		#region Reading Methods

		/// <summary>
		/// Reads an instance and its content.
		/// </summary>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// Each argument gets a Debug.Assert, which stops debug builds, and an explicit throw,
			// which also applies in release builds.
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");

			// Attributes must be read now, because GetAttribute only sees attributes of the node
			// the reader is on, and SkipToFirstChild moves the reader off the start tag.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// When attribute processing reported a failure, the children are left unread, but the
			// final Skip still runs so the caller's reader position stays consistent.
			if (!serializationContext.Result.Failed) // Skip reading this subtree if we failed to process properties from attributes
			{
				// A self-closing <parseMaster .../> has no content, so only the final Skip is
				// needed.
				if (!reader.IsEmptyElement)
				{
					// Positions the reader on the first child element of parseMaster.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

					// Each pass hands the current child to ReadElements. The loop ends on failure,
					// at end of file, or when the reader reaches a non-element node such as
					// parseMaster's end tag.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);

						// If the reader is still on an element after ReadElements, that element
						// was not consumed. ReadChildElements consumes at most one "decoders"
						// element per call, so the element right after it, whatever its name, also
						// reaches this branch. For example,
						// <parseMaster><decoders/><foo/></parseMaster> reads decoders and then
						// reports foo.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element) // Failed to process element
						{
							global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skipping the reported element moves the reader forward; without it
							// the loop would meet the same element again on every pass.
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Moves the reader past this parseMaster element so the caller continues with whatever
			// follows it.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads domain properties from attributes in the Xml stream.
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// Get a reference to the domain class instance.
			global::RalvoLin.TagParseLanguage.ParseMaster instance = element as global::RalvoLin.TagParseLanguage.ParseMaster;
			// Precondition: element must be a ParseMaster. The check exists only in debug builds.
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of ParseMaster");

			// Each attribute block checks Result.Failed again, so once the context reports failure
			// no further attributes are applied.
			if (!serializationContext.Result.Failed) // Skip processing if we failed to process property 
			{
				global::System.String propValue_;
				// A missing attribute gives null, and TagName keeps the value the element already
				// has. Write leaves out a TagName equal to "MyTag", so such a value survives a
				// round trip only if a freshly created element already holds "MyTag".
				propValue_ = reader.GetAttribute(@"tagName");
				if (propValue_ != null)
				{
					global::System.String realValue_;
					// The text is XML-unescaped before conversion. If conversion fails,
					// IgnoredPropertyValue reports the raw attribute text and TagName is left
					// unchanged.
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(propValue_), out realValue_))
					{
						instance.TagName = realValue_;
					}
					else
					{
						global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"tagName", typeof(global::System.String), propValue_);
					}
				}
			}
			if (!serializationContext.Result.Failed) // Skip processing if we failed to process property 
			{
				global::System.String propValue_;
				// Same pattern for an Int32: messageLength="40" sets MessageLength to 40, while
				// text that does not convert, such as "abc", is reported through
				// IgnoredPropertyValue and MessageLength keeps its value.
				propValue_ = reader.GetAttribute(@"messageLength");
				if (propValue_ != null)
				{
					global::System.Int32 realValue_;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(propValue_), out realValue_))
					{
						instance.MessageLength = realValue_;
					}
					else
					{
						global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"messageLength", typeof(global::System.Int32), propValue_);
					}
				}
			}
		}

		/// <summary>
		/// Reads domain properties and child instances from elements in the Xml stream.
		/// </summary>
		protected virtual void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// Get a reference to the domain class instance.
			global::RalvoLin.TagParseLanguage.ParseMaster instance = element as global::RalvoLin.TagParseLanguage.ParseMaster;
			// Same debug-only precondition as in ReadPropertiesFromAttributes.
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of ParseMaster!");

			// This virtual method only forwards to ReadChildElements when the reader is on an
			// element and nothing has failed, so an override can add element handling around it.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
				// Read child elements
				ReadChildElements(serializationContext, instance, reader);
		}

		/// <summary>
		/// Consumes one element, and only when its local name is "decoders" under a current-culture
		/// comparison. Any other element leaves the reader where it is, so Read reports it as
		/// unexpected.
		/// </summary>
		private static void ReadChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, ParseMaster element, global::System.Xml.XmlReader reader)
		{
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				if (string.Compare(reader.LocalName, "decoders", global::System.StringComparison.CurrentCulture) == 0)
				{
					// <decoders/> has no children, which means no links; skipping it moves the
					// reader past it.
					if (reader.IsEmptyElement)
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
					else
					{
						// Skip the "decoders" node
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

						// Reads the decoders' children until the reader leaves element nodes,
						// which normally happens at </decoders>.
						ReadParseMasterReferencesDecodersInstances(serializationContext, element, reader);

						// Moves the reader past the decoders element to its next sibling.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		/// <summary>
		/// Each child of decoders is first tried as a short-form moniker that names a Decoder. When
		/// that returns null, it is tried as a full relationship element read by the relationship's
		/// own serializer. The loop stops on failure, end of file, or the first non-element node.
		/// </summary>
		private static void ReadParseMasterReferencesDecodersInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, ParseMaster element, global::System.Xml.XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				// The Decoder serializer is fetched from the directory on every pass by Decoder's
				// domain class id.
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer decoderTargetSerializer = serializationContext.Directory.GetSerializer(global::RalvoLin.TagParseLanguage.Decoder.DomainClassId);
				global::System.Diagnostics.Debug.Assert(decoderTargetSerializer != null, "Cannot find serializer for Decoder!");
				// Passes the relationship id and this ParseMaster so the moniker is tied to this
				// link type. A null result means the element was not recognized as a Decoder
				// moniker, and the long form is tried next.
				global::Microsoft.VisualStudio.Modeling.Moniker decoders = decoderTargetSerializer.TryCreateMonikerInstance(serializationContext, reader, element, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.DomainClassId, element.Partition);
				if (decoders != null)
				{
					// Create the relationship and related target before reading the element.
					new global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders(element.Partition,
						new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId, element),
						new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.DecoderDomainRoleId, decoders));


					// Skip the child element (it is a moniker and not matter what it looks like, 
					// it only represents an identifier
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
				else
				{
					// Holds the exact link type, so below a link of exactly this type can be told
					// apart from a link of a derived relationship type.
					System.Type typeofParseMasterReferencesDecoders = typeof(ParseMasterReferencesDecoders);
					// The relationship serializer is looked up by ParseMasterReferencesDecoders'
					// domain class id and is the one used for the long form.
					global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer deserializer = serializationContext.Directory.GetSerializer(global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.DomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
					global::System.Diagnostics.Debug.Assert(deserializer != null, "Cannot find serializer for ParseMasterReferencesDecoders!");

					// Returns null when the element is not a tag that the relationship serializer
					// can create a link for.
					global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders link = deserializer.TryCreateInstance(serializationContext, reader, element.Partition) as global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders;

					if (link != null)
					{
						// A link of exactly this type is also written in short form by
						// WriteChildElements, so finding it in long form only produces the
						// ExpectingShortFormRelationship message. Reading still continues. Links
						// of derived relationship types are expected in long form.
						if (link.GetType() == typeofParseMasterReferencesDecoders)
						{

							global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(ParseMasterReferencesDecoders));
						}
						// Attaches the link to this ParseMaster as its ParseMaster role before the
						// link's own content is read.
						global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(link, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId, element);

						// The serializer is chosen by the link's actual domain class, so a derived
						// relationship reads its own content.
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(link.GetDomainClass().Id);
						global::System.Diagnostics.Debug.Assert(relSerializer != null, @"Cannot find serializer for " + link.GetDomainClass().Name + @"!");

						relSerializer.Read(serializationContext, link, reader);
					}
					else
					{
						// An element that matches neither form is skipped without a message, and
						// the loop moves on to the next child.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		/// <summary>
		/// Tries to create an instance of the domain class.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Same argument checks as in Read, applied to partition instead of element.
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");

			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string tag = reader.LocalName;
				// Compares against this.XmlTagName, so a derived serializer that overrides the tag
				// matches its own name here.
				if (string.Compare(tag, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// Create an instance for the element
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built only the first time a tag other than this serializer's
					// own is met, and is reused after that.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					global::System.Diagnostics.Debug.Assert(derivedClasses != null);
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// If the tag is unknown or maps to null, element stays null and the caller
					// decides what to do with it. For example, a "decoders" tag is not a
					// descendant's tag, so the result is null.
					if (derivedClasses.TryGetValue(tag, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The descendant's serializer is cast to ParseMasterSerializer because
						// CreateInstance is protected and can only be called here through this
						// type.
						ParseMasterSerializer tagSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as ParseMasterSerializer;
						global::System.Diagnostics.Debug.Assert(tagSerializer != null, @"Cannot find serializer for " + derivedClassInfo.Name + @"!");

						// Calls CreateInstance directly rather than TryCreateInstance, so the
						// derived serializer does not repeat the tag lookup.
						element = tagSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Creates a domain class instance.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Reads the full element's Id attribute, the value Write puts on every element.
			string idAttributeValue = reader.GetAttribute("Id");
			global::System.Guid id;
			try
			{
				// A missing or empty Id does not stop loading: a new Guid is made, MissingId
				// reports it, and the element is still created with that Guid.
				if (string.IsNullOrEmpty(idAttributeValue))
				{
					id = global::System.Guid.NewGuid();
					TagParseLanguageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The Guid constructor throws FormatException or OverflowException on
					// malformed text. The catches below report InvalidPropertyValue with the raw
					// text and the method returns null.
					id = new global::System.Guid(idAttributeValue);
				}

				// The Id is fixed at construction, so the element keeps the Guid from the file;
				// CreateMonikerInstance builds moniker keys from a Guid in this same form.
				return new global::RalvoLin.TagParseLanguage.ParseMaster(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (global::System.ArgumentNullException)
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAttributeValue);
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
		/// Fills derivedClasses from every level of ParseMaster's descendants. It leaves out
		/// classes whose implementation type is abstract, classes without a serializer, and classes
		/// with an empty XmlTagName.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			global::System.Diagnostics.Debug.Assert(this.derivedClasses == null);
			// Uses a current-culture comparer, the same rule as the string.Compare in
			// TryCreateInstance.
			derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);

			global::Microsoft.VisualStudio.Modeling.DomainClassInfo myDomainClass = domainDataDirectory.GetDomainClass(ParseMaster.DomainClassId);
			global::System.Diagnostics.Debug.Assert(myDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");


			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> childClasses = myDomainClass.AllDescendants;

			if (childClasses != null)
			{
				System.Type implementationClass;
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer;
				string tag;
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo child in childClasses)
				{
					implementationClass = child.ImplementationClass;
					// Abstract implementation classes are left out of the table.
					if (!implementationClass.IsAbstract)
					{
						serializer = serializationContext.Directory.GetSerializer(child.Id);
						if (serializer != null)
						{
							tag = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tag))
							{
								// Two descendants with the same tag trip the assert in debug
								// builds; in every build Dictionary.Add then throws
								// ArgumentException.
								global::System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(tag));
								derivedClasses.Add(tag, child);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Monikers

		/// <summary>
		/// Tries to create a moniker for a domain class instance.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Same argument checks as TryCreateInstance, plus sourceRolePlayer.
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");

			global::Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string tag = reader.LocalName;
				// Compares against this serializer's own MonikerTagName, so an exact match is
				// handled here.
				if (string.Compare(tag, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// Create a moniker for the element
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built on first need, like derivedClasses, but from moniker tags.
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					global::System.Diagnostics.Debug.Assert(derivedClassMonikers != null);
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// An unknown tag leaves moniker null, so the caller can treat the element
					// another way; ReadParseMasterReferencesDecodersInstances then falls back to
					// the long form.
					if (derivedClassMonikers.TryGetValue(tag, out derivedClassInfo) && derivedClassInfo != null)
					{
						// Descendant serializers must be ParseMasterSerializer instances so their
						// protected CreateMonikerInstance can be called.
						ParseMasterSerializer tagSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as ParseMasterSerializer;
						global::System.Diagnostics.Debug.Assert(tagSerializer != null, @"Cannot find serializer for " + derivedClassInfo.Name + @"!");

						moniker = tagSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Creates a moniker for a domain class instance.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The attribute is XML-unescaped before it is checked. A missing or empty value is
			// reported through MissingMoniker and gives null.
			string monikerAttributeValue = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerAttributeValue))
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				// Parsing and then formatting as "D" puts the key text into one form. For example,
				// an Id written with surrounding braces becomes the plain hyphenated form, the
				// same text CalculateQualifiedName produces.
				global::System.Guid monikerGuid = new global::System.Guid(monikerAttributeValue);
				monikerAttributeValue = monikerGuid.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the normalized Guid text, the relationship id, ParseMaster's
				// class id and the store.
				global::Microsoft.VisualStudio.Modeling.Moniker moniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(monikerAttributeValue, relDomainClassId, ParseMaster.DomainClassId, partition.Store), partition.Store);
				// Saves the file location on the moniker. Line and column are set only when the
				// reader implements IXmlLineInfo; otherwise they stay unset.
				moniker.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (global::System.FormatException)
			{
				// The exception is thrown before monikerAttributeValue is reassigned, so the
				// report shows the unescaped text exactly as read.
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerAttributeValue);
				return null;
			}
			catch (global::System.OverflowException)
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerAttributeValue);
				return null;
			}
		}

		/// <summary>
		/// Fills derivedClassMonikers from all of ParseMaster's descendants. Unlike
		/// ConstructDerivedClassesLookupTable, it has no abstract-class filter. A duplicate moniker
		/// tag trips the assert in debug builds and makes Add throw.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			global::System.Diagnostics.Debug.Assert(this.derivedClassMonikers == null);
			derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);

			global::Microsoft.VisualStudio.Modeling.DomainClassInfo myDomainClass = domainDataDirectory.GetDomainClass(ParseMaster.DomainClassId);
			global::System.Diagnostics.Debug.Assert(myDomainClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> childClasses = myDomainClass.AllDescendants;

			if (childClasses != null)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer;
				string tag;
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo child in childClasses)
				{
					serializer = serializationContext.Directory.GetSerializer(child.Id);
					if (serializer != null)
					{
						tag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tag))
						{
							global::System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(tag));
							derivedClassMonikers.Add(tag, child);
						}
					}
				}
			}
		}
		#endregion

		#region Writing Methods

		/// <summary>
		/// Writes a moniker for the this element.
		/// </summary>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// sourceRolePlayer and relSerializer must be non-null, although the output below does
			// not use them.
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new global::System.ArgumentNullException("writer");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new global::System.ArgumentNullException("relSerializer");

			// The moniker value is the element's Guid in "D" form, the same text as the Id
			// attribute that Write puts on the full element.
			string monikerAttributeValue = CalculateQualifiedName(serializationContext.Directory, element);
			System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(monikerAttributeValue));

			// Produces <parseMasterMoniker Id="..."/>, which TryCreateMonikerInstance recognizes
			// on reading.
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, monikerAttributeValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes an instance and its content.
		/// </summary>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			// Same argument checks as Read; rootElementSettings may be null.
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new global::System.ArgumentNullException("writer");

			// The namespace is written only when root settings supply a non-empty target
			// namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			// Version.ToString(4) throws ArgumentException unless the Version defines all four
			// components.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));


			// The Id is always written, so CreateInstance can restore the same Guid on reading.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			// Attributes have to be written before WriteElements, because XmlWriter only accepts
			// attributes before any child content.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// On failure the children are skipped, but WriteEndElement still closes the element.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes domain properties as attributes.
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			// Get a reference to the domain class instance.
			global::RalvoLin.TagParseLanguage.ParseMaster instance = element as global::RalvoLin.TagParseLanguage.ParseMaster;
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of ParseMaster");

			// TagName is written unless it is null or equal to "MyTag" under an ordinal
			// comparison. WriteOptionalPropertiesWithDefaultValue forces it out. For example,
			// "MyTag" is omitted while "mytag" is written, because the ordinal comparison is
			// case-sensitive.
			if (!serializationContext.Result.Failed) // Skip writing property if we failed to process previous properties or failed to get a string value
			{
				global::System.String propValue = instance.TagName;
				if (!serializationContext.Result.Failed)
				{
					if (propValue != null &&
						(serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						 string.CompareOrdinal(propValue, @"MyTag") != 0))
					{
						writer.WriteAttributeString("tagName", propValue);
					}
				}
			}

			if (!serializationContext.Result.Failed) // Skip writing property if we failed to process previous properties or failed to get a string value
			{
				// The default check compares strings: MessageLength 25 gives "25" and is omitted,
				// while 40 gives messageLength="40". The conversion itself can report failure,
				// which the next check picks up.
				global::System.Int32 propValue = instance.MessageLength;
				string valueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, propValue);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(valueString, @"25") != 0)
					{
						writer.WriteAttributeString("messageLength", valueString);
					}
				}
			}

		}

		/// <summary>
		/// Writes domain properties and child instances as elements.
		/// </summary>
		protected virtual void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			// Get a reference to the domain class instance.
			global::RalvoLin.TagParseLanguage.ParseMaster instance = element as global::RalvoLin.TagParseLanguage.ParseMaster;
			// Same debug-only ParseMaster precondition as the reading methods.
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of ParseMaster!");

			// Virtual, so a derived serializer can add elements around the decoders list.
			if (!serializationContext.Result.Failed)
				// Write child elements
				WriteChildElements(serializationContext, instance, writer);
		}

		/// <summary>
		/// Writes the decoders wrapper only when at least one link exists, so a ParseMaster without
		/// decoders has no decoders element. Reading such an element simply creates no links.
		/// </summary>
		private static void WriteChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, ParseMaster element, global::System.Xml.XmlWriter writer)
		{
			// Links are written in the order this collection returns them.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> linksToDecoders = global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.GetLinksToDecoders(element);
			if (!serializationContext.Result.Failed &&
				linksToDecoders.Count > 0)
			{
				global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer parseMasterReferencesDecodersSerializer = serializationContext.Directory.GetSerializer(global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.DomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;

				global::System.Diagnostics.Debug.Assert(parseMasterReferencesDecodersSerializer != null, "Cannot find serializer for ParseMasterReferencesDecoders!");
				writer.WriteStartElement("decoders");

				System.Type typeofParseMasterReferencesDecoders = typeof(ParseMasterReferencesDecoders);
				foreach (global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders childRelationship in linksToDecoders)
				{
					// A failure stops the loop, but the decoders end element is still written
					// afterwards.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Mirrors the reading side: a link of a derived relationship type is written
					// in full by its own serializer, while a link of exactly this type becomes a
					// moniker of its target Decoder.
					if (childRelationship.GetType() != typeofParseMasterReferencesDecoders)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(childRelationship.GetDomainClass().Id);
						global::System.Diagnostics.Debug.Assert(relationshipSerializer != null, "Cannot find serializer for " + childRelationship.GetDomainClass().Name + "!");

						relationshipSerializer.Write(serializationContext, childRelationship, writer);
					}
					else
					{
						// Takes the link's target Decoder, which is the element the moniker will
						// name.
						global::Microsoft.VisualStudio.Modeling.ModelElement refToChild = childRelationship.Decoder;

						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer refToChildSerializer = serializationContext.Directory.GetSerializer(refToChild.GetDomainClass().Id);
						global::System.Diagnostics.Debug.Assert(refToChildSerializer != null, "Cannot find serializer for " + refToChild.GetDomainClass().Name + "!");

						// The serializer is chosen by the Decoder's actual class, so a derived
						// Decoder writes its own moniker tag. On reading, that tag maps back
						// through the descendant moniker table.
						refToChildSerializer.WriteMoniker(serializationContext, refToChild, writer, element, parseMasterReferencesDecodersSerializer);
					}
				}

				// Closes the decoders element opened before the loop.
				writer.WriteEndElement();
			}
		}

		#endregion

		#region Qualified Name

		/// <summary>
		/// Returns the element's QualifiedName within the directory.
		/// </summary>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// Same argument checks as WriteMoniker.
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");

			// Get a reference to the domain class instance.
			global::RalvoLin.TagParseLanguage.ParseMaster instance = element as global::RalvoLin.TagParseLanguage.ParseMaster;
			// Same debug-only ParseMaster precondition as the other methods.
			global::System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of ParseMaster!");

			// Gives the Guid in "D" form, which WriteMoniker writes and CreateMonikerInstance's
			// normalization matches. For a Guid, the provider argument does not change the output.
			return instance.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns the qualifier for a moniker written for the element.
		/// </summary>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// Same argument checks as CalculateQualifiedName.
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");

			// Every ParseMaster moniker gets an empty qualifier; the Guid alone identifies the
			// element.
			return string.Empty;
		}

		#endregion
	}
	#endregion
}
