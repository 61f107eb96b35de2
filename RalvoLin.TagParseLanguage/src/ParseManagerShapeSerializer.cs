/*
 * Reads and writes ParseManagerShape diagram shapes as XML elements tagged "parseManagerShape",
 * and references to them as "parseManagerShapeMoniker" elements whose Id attribute holds the
 * shape's Guid. On load, TryCreateInstance and TryCreateMonikerInstance accept either the exact
 * tag or the tag of a descendant domain class, and pass creation to that class's serializer. The
 * tag maps for descendants are built on the first tag that does not match exactly, and are then
 * kept in two fields for the serializer's lifetime. Read then fills the created element from
 * attributes and child elements through the base NodeShapeSerializer, and reports and skips any
 * child it does not recognize. Write emits the Id, an optional dslVersion and namespace, then
 * properties and children; WriteMoniker and CalculateQualifiedName use the same "D" Guid text that
 * CreateMonikerInstance normalizes to, so references written here resolve on reload.
 */
#pragma warning disable 1591

namespace RalvoLin.TagParseLanguage
{
	#region ParseManagerShapeSerializer
	/// <summary>
	/// Serializer ParseManagerShapeSerializer for DomainClass ParseManagerShape.
	/// </summary>
	public class ParseManagerShapeSerializer : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShapeSerializer
	{
		/// <summary>
		/// Map of derived class tag names to DomainClassInfo instances.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Map of derived class moniker tag names to DomainClassInfo instances.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor ParseManagerShapeSerializer.
		/// </summary>
				public ParseManagerShapeSerializer() : base()
				{
				}
		
		/// <summary>
		/// Gets the XmlTagName.
		/// </summary>
		public override string XmlTagName
		{
			// TryCreateInstance compares this tag with the reader's local name using a
			// current-culture comparison, and Write uses it as the element name, so changing it
			// changes both the file format and what loads.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "parseManagerShape"; }
		}
		
		/// <summary>
		/// Gets the MonikerTagName.
		/// </summary>
		public override string MonikerTagName
		{
			// Used both to write references in WriteMoniker and to recognize them in
			// TryCreateMonikerInstance; the descendant moniker table is keyed by the value each
			// serializer returns here.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "parseManagerShapeMoniker"; }
		}
		
		/// <summary>
		/// Gets the MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			// This names the attribute that carries the Guid on moniker elements. Write and
			// CreateInstance use the literal "Id" instead, so both spellings must stay in step.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// Reads an element. This assumes that the reader is currently positioned on an element
		/// instance that corresponds to the element class being serialized.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element being read.</param>
		/// <param name="reader">Reader positioned on element data to read.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			#region Checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if(reader == null) throw new global::System.ArgumentNullException("reader");
			#endregion
						// Attributes are read first, while the reader still sits on the start tag;
						// after SkipToFirstChild they can no longer be reached.
						base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// A failure while reading attributes leaves the children unread, but the Skip at the
			// end still runs so the reader moves past this element.
			if(!serializationContext.Result.Failed)
			{
				// For a self-closing tag there are no children, and moving to a first child would
				// step into the following sibling instead.
				if(!reader.IsEmptyElement)
				{
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					
					// Each pass stops on failure, at end of input, or when the reader reaches the
					// closing tag. This keeps a run of unknown children from looping forever,
					// because each one is skipped below.
					while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						// The base reader consumes every child element it recognizes. Whatever
						// element the reader rests on afterward is treated as unexpected.
						base.ReadElements(serializationContext, element, reader);
						
						if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							// The unknown element is reported through the context and then
							// skipped, so one stray child does not abort the load. The loop then
							// tries the remaining siblings.
							global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			
			// This runs on every path, including failure, and moves the reader past this element's
			// end so the caller continues with the next sibling.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Tries to create an element instance from the reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader.</param>
		/// <param name="partition">Destination partition.</param>
		/// <returns>Element instance or null.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if(reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if(partition == null) throw new global::System.ArgumentNullException("partition");
			#endregion
			
			// Stays null when the context has already failed, when the reader is not on an
			// element, or when the tag matches neither this class nor any mapped descendant;
			// callers read null as "not mine".
			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				
				// The exact-match path creates a plain ParseManagerShape. Any other tag falls
				// through to the descendant lookup.
				if(string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// This is the exact type we are looking for so create the instance.
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// This may be a derived type, so build the map if it doesn't already exist.
					if(this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					
					// Asserted in ConstructDerivedClassesLookupTable.
					global::System.Diagnostics.Debug.Assert(this.derivedClasses != null);
					
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo implementationClass = null;
					// An unknown tag is not an error here; the method simply returns null so
					// another serializer can try it.
					if(this.derivedClasses.TryGetValue(localName, out implementationClass) && implementationClass != null)
					{
						// Creation goes through the descendant's own serializer, so CreateInstance
						// runs as that subclass overrides it and builds the derived element type.
						global::RalvoLin.TagParseLanguage.ParseManagerShapeSerializer serializer = serializationContext.Directory.GetSerializer(implementationClass.Id) as global::RalvoLin.TagParseLanguage.ParseManagerShapeSerializer;
						global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + implementationClass.Name + "!");
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			
			return element;
		}
		
		/// <summary>
		/// Creates a new instance of DomainClass ParseManagerShape.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader positioned on an element instance.</param>
		/// <param name="partition">Destination partition.</param>
		/// <returns>Element instance or null.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Elements with no Id attribute still load: a fresh Guid is generated and the missing
			// Id is reported. Such a shape gets a new identity on each load, so any moniker saved
			// against an earlier Id will not resolve to it.
			string attr = reader.GetAttribute("Id");
			System.Guid id;
			try
			{
				if (string.IsNullOrEmpty(attr))
				{
					id = System.Guid.NewGuid();
					TagParseLanguageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
					id = new global::System.Guid(attr);
				// The Id is set through the element factory's property assignment at construction,
				// so the shape is created in the partition with that identity rather than having
				// it changed afterward.
				return new ParseManagerShape(partition,
					new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id)
);
			}
			catch(global::System.ArgumentNullException eArgumentNull)
			{
				// Each catch reports the raw attribute text as an invalid Guid and lets control
				// reach the final return null. Loading can then go on and report further problems.
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), attr);
			}
			catch(global::System.FormatException eFormat)
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), attr);
			}
			catch(global::System.OverflowException eOverflow)
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), attr);
			}
			
			// Reached only after a Guid parse exception has been reported.
			return null;
		}
		
		/// <summary>
		/// Constructs the map of DomainClass tags to DomainClassInfo instances.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to get the serializer.</param>
		/// <param name="domainDataDirectory">DataDirectory from the model.</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Called only when the field is still null, so the table is built once per serializer
			// instance and reused by later lookups.
			global::System.Diagnostics.Debug.Assert(this.derivedClasses == null);
			// This uses the same current-culture comparison as the exact-match test in
			// TryCreateInstance, so both paths agree on which tags are equal.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo baseClassInfo = domainDataDirectory.GetDomainClass(global::RalvoLin.TagParseLanguage.ParseManagerShape.DomainClassId);
			global::System.Diagnostics.Debug.Assert(baseClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			// AllDescendants covers indirect subclasses as well, so a shape two levels down still
			// maps straight to its own class.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = baseClassInfo.AllDescendants;
			if(allDerivedClasses != null)
			{
				foreach(global::Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo in allDerivedClasses)
				{
					global::System.Type type = classInfo.ImplementationClass;
					
						// Abstract classes cannot be instantiated, so only concrete descendants
						// get a tag entry.
						if(!type.IsAbstract)
						{
							// A descendant with no registered serializer, or whose serializer
							// reports an empty tag, is left out and its tag will be treated as
							// unknown.
							global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
							if(serializer != null)
							{
								string tagName = serializer.XmlTagName;
								if(!string.IsNullOrEmpty(tagName))
								{
									// Two descendants with the same tag trip this assert in debug
									// builds. In release builds, Dictionary.Add throws
									// ArgumentException on the duplicate.
									System.Diagnostics.Debug.Assert(!this.derivedClasses.ContainsKey(tagName));
									this.derivedClasses.Add(tagName, classInfo);
								}
							}
						}
				}
			}
		}

		/// <summary>
		/// Tries to create a moniker instance from the reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader.</param>
		/// <param name="sourceRolePlayer">Source role player element.</param>
		/// <param name="relDomainClassId">Relationship Guid.</param>
		/// <param name="partition">Destination partition.</param>
		/// <returns>Moniker instance or null.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if(reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if(sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if(partition == null) throw new global::System.ArgumentNullException("partition");
			#endregion
			
			// Null is returned on the same conditions as in TryCreateInstance; a reference element
			// this serializer does not recognize is left for another serializer to try.
			global::Microsoft.VisualStudio.Modeling.Moniker instance = null;
			
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				
				// The moniker tag, not the element tag, is compared here, because references are
				// written as separate elements by WriteMoniker.
				if(string.Compare(localName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// This is the exact type we are looking for so create the instance.
					instance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// This may be a derived type, so build the map if it doesn't already exist.
					if(this.derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					
					// Asserted in ConstructDerivedClassMonikersLookupTable.
					global::System.Diagnostics.Debug.Assert(this.derivedClassMonikers != null);
					
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo implementationClass = null;
					if(this.derivedClassMonikers.TryGetValue(localName, out implementationClass) && implementationClass != null)
					{
						// The descendant's serializer builds the moniker, so the moniker records
						// that subclass's own domain class id.
						global::RalvoLin.TagParseLanguage.ParseManagerShapeSerializer serializer = serializationContext.Directory.GetSerializer(implementationClass.Id) as global::RalvoLin.TagParseLanguage.ParseManagerShapeSerializer;
						global::System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + implementationClass.Name + "!");
						instance = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			
			return instance;
		}
		
		/// <summary>
		/// Creates a new instance of Moniker for DomainClass ParseManagerShape.
		/// </summary>
		/// <param name="serializationContext">Serialization context object.</param>
		/// <param name="reader">Reader positioned before a shape element instance.</param>
		/// <param name="sourceRolePlayer">Source role player element.</param>
		/// <param name="relDomainClassId">Relationship Guid.</param>
		/// <param name="partition">Destination partition.</param>
		/// <returns>Moniker or null.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The attribute text is unescaped before parsing, since WriteAttributeString escapes
			// it when the reference is written.
			string qname = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			
			// An empty or absent Id is reported as a missing moniker, and no moniker is created.
			if(string.IsNullOrEmpty(qname))
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			
			try
			{
				// The Guid constructor accepts several text layouts, such as hyphenated, braced or
				// 32 plain hex digits; text in no accepted layout throws FormatException and is
				// handled below.
				global::System.Guid id = new global::System.Guid(qname);
				// Rewriting the text in "D" form means that braced, unbraced and hyphenless
				// spellings of one Guid all give the same hyphenated lowercase key, matching what
				// CalculateQualifiedName produces for the target shape.
				qname = id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				
				// The key pairs the Guid text with the relationship id and ParseManagerShape's
				// domain class id, in this store, so the same Id used under different
				// relationships yields distinct keys.
				global::Microsoft.VisualStudio.Modeling.Moniker instance = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(qname, relDomainClassId, global::RalvoLin.TagParseLanguage.ParseManagerShape.DomainClassId, partition.Store), partition.Store);
				// The file location, plus the line and column taken when the reader tracks
				// positions, are kept on the moniker so that a reference which later fails to
				// resolve can be reported at its source position.
				instance.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					instance.Line = lineInfo.LineNumber;
					instance.Column = lineInfo.LinePosition;
				}
				return instance;
			}
			catch(global::System.FormatException eFormat)
			{
				// Here qname still holds the unescaped input, because the reassignment above
				// happens only after parsing succeeds.
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), qname);
			}
			catch(global::System.OverflowException eOverflow)
			{
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), qname);
			}
			
			// Reached only after a parse exception has been reported, so the caller gets no
			// moniker for this reference.
			return null;
		}
		
		/// <summary>
		/// Constructs the map of DomainClass tags to DomainClassInfo instances.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to get the serializer.</param>
		/// <param name="domainDataDirectory">DataDirectory from the model.</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Built once, when the first unmatched moniker tag arrives, then reused for the
			// serializer's lifetime.
			global::System.Diagnostics.Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo baseClassInfo = domainDataDirectory.GetDomainClass(global::RalvoLin.TagParseLanguage.ParseManagerShape.DomainClassId);
			global::System.Diagnostics.Debug.Assert(baseClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = baseClassInfo.AllDescendants;
			if(allDerivedClasses != null)
			{
				// No abstract-type filter is applied in this loop, so every descendant whose
				// serializer reports a non-empty moniker tag is added.
				foreach(global::Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo in allDerivedClasses)
				{
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
						if(serializer != null)
						{
							string tagName = serializer.MonikerTagName;
							if(!string.IsNullOrEmpty(tagName))
							{
								// A duplicate moniker tag trips this assert in debug builds; in
								// release builds, Add throws ArgumentException.
								System.Diagnostics.Debug.Assert(!this.derivedClassMonikers.ContainsKey(tagName));
								this.derivedClassMonikers.Add(tagName, classInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element the moniker refers to.</param>
		/// <param name="writer">Xml writer.</param>
		/// <param name="sourceRolePlayer">Source role player element.</param>
		/// <param name="relSerializer">Relationship serializer.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			#region Checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(writer != null);
			if(writer == null) throw new global::System.ArgumentNullException("writer");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if(sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(relSerializer != null);
			if(relSerializer == null) throw new global::System.ArgumentNullException("relSerializer");
			#endregion
			
			// The qualified name is the target shape's Guid in "D" form, the form
			// CreateMonikerInstance normalizes to, so a reference written here is found again on
			// load.
			string qname = this.CalculateQualifiedName(serializationContext.Directory, element);
			System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(qname));
			
			// The reference is written as an empty element whose only content is the Id attribute;
			// WriteAttributeString escapes the value as needed.
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, qname);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write.</param>
		/// <param name="writer">Writer to write to.</param>
		/// <param name="rootElementSettings">Root element settings.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			#region Checks
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(writer != null);
			if(writer == null) throw new global::System.ArgumentNullException("writer");
			#endregion
			
			// The schema namespace is put on the start tag only when root settings supply a
			// non-empty namespace. Otherwise the element inherits whatever default namespace the
			// writer has in scope.
			if(rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			
			// The dslVersion attribute is written only when root settings carry a version,
			// formatted with four components.
			if(rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			
			// Id
								// Assign explicit Id
					writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			
			// The Id is written before the other properties, and attributes must all be written
			// before any child element, so this call has to come before WriteElements.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// After a failure during property writing, child elements are skipped, but the element
			// is still closed below so the XML stays well formed.
			if(!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			
			// Closes the start element opened above, whichever of the two branches opened it.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculate a unique qualified name through the directory.
		/// </summary>
		/// <param name="directory">Directory.</param>
		/// <param name="element">Active element.</param>
		/// <returns>Qualified name.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Checks
			global::System.Diagnostics.Debug.Assert(directory != null);
			if(directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new global::System.ArgumentNullException("element");
			#endregion
			
			// A cast to the concrete type is needed to read the Id. This method is reached for
			// this class and for descendants served by this serializer, which are all
			// ParseManagerShape instances.
			global::RalvoLin.TagParseLanguage.ParseManagerShape type = element as global::RalvoLin.TagParseLanguage.ParseManagerShape;
			System.Diagnostics.Debug.Assert(type != null, "Expecting an instance of ParseManagerShape!");
			// The "D" format gives 32 lowercase hex digits in hyphenated groups with no braces.
			// CreateMonikerInstance converts parsed references to this same form before matching.
			return type.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Gets the monikerQualifier.
		/// </summary>
		/// <param name="directory">Directory.</param>
		/// <param name="element">Active element.</param>
		/// <returns>Moniker qualifier.</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Checks
			global::System.Diagnostics.Debug.Assert(directory != null);
			if(directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if(element == null) throw new global::System.ArgumentNullException("element");
			#endregion
			
						// References carry only the Guid, which is unique on its own, so no
						// qualifier is added to the moniker key.
						return string.Empty;
		}
	}
	#endregion
}

#pragma warning restore 1591
