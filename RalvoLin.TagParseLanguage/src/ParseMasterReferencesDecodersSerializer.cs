namespace RalvoLin.TagParseLanguage
{
	#region Using directives

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	#endregion

	#region ParseMasterReferencesDecodersSerializer
	/// <summary>
	/// Serializes instances of type ParseMasterReferencesDecoders.
	/// </summary>
	public class ParseMasterReferencesDecodersSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor.
		/// <summary>
		/// ParseMasterReferencesDecodersSerializer Constructor. 
		/// </summary>
		public ParseMasterReferencesDecodersSerializer()
		{
		}
		#endregion

		#region Properties.
		/// <summary>
		/// Returns the name of the xml tag.
		/// </summary>
		public override string XmlTagName 
		{
			[DebuggerStepThrough]
			get
			{
				return "parseMasterReferencesDecoders"; 
			}
		}
		
		/// <summary>
		/// Returns the name of the moniker tag.
		/// </summary>
		public override string MonikerTagName 
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty; 
			}
		}
		

		/// <summary>
		/// Returns the name of the moniker attribute.
		/// </summary>
		public override string MonikerAttributeName 
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty; 
			}
		}
		#endregion

		#region Serialization methods.
		
		#region Read methods.
		/// <summary>
		/// Reads an instance of type Microsoft.VisualStudio.Modeling.ElementLink from an Xml Stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The link instance to be filled.</param>
		/// <param name="reader">The Xml text reader.</param>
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
						
			if(!serializationContext.Result.Failed)
			{
				if(!reader.IsEmptyElement)
				{			
					SerializationUtilities.SkipToFirstChild(reader);
					ReadTargetRolePlayer(serializationContext, element, reader);
					while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);

						if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);							
						}
					}
				}
				else
				{															
					TagParseLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "ParseMasterReferencesDecoders");											
				}
			}	
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Reads the child element(s) that map to the target role player.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">The instance of the model element being deserialized.</param>		
		/// <param name="reader">The XmlTextReader.</param>		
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

			Moniker monikerValue = null;
			DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(Decoder.DomainClassId);
			Debug.Assert(classSerializer != null, "Cannot find serializer for Decoder!");
				
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				monikerValue = classSerializer.TryCreateMonikerInstance(serializationContext, reader, ((ParseMasterReferencesDecoders)element).ParseMaster, ParseMasterReferencesDecoders.DomainClassId, element.Partition);
				if(monikerValue != null)
				{
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, ParseMasterReferencesDecoders.DecoderDomainRoleId, monikerValue);							
					SerializationUtilities.Skip(reader);
					break;
				}					
		
				TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);							
				SerializationUtilities.Skip(reader);
			}	
			if(monikerValue == null)
			{						
				TagParseLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "ParseMasterReferencesDecoders");					
			}
		}		

		/// <summary>
		/// Reads properties from attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">The instance of the model element being deserialized.</param>
		/// <param name="reader">Xml reader instance.</param>		
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{}

		/// <summary>
		/// Reads sub elements.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">The instance of the model element being deserialized.</param>		
		/// <param name="reader">The Xml text reader.</param>		
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{}
		
		/// <summary>
		/// Tries to create an instance of given type from an Xml Stream.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">The Xml text reader.</param>		
		/// <param name="partition">The partition which will contain the newly created element.</param>
		/// <returns>An instance of model element created from the Xml document.</returns>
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
		/// Tries to create an instance of a derived type of ParseMasterReferencesDecoders from an Xml Stream.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">The Xml text reader.</param>		
		/// <param name="partition">The partition which will contain the newly created element.</param>
		/// <returns>An instance of model element created from the Xml document.</returns>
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
		/// Helper method to Try create an instance of given type from an Xml Stream.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">The Xml text reader.</param>		
		/// <param name="partition">The partition which will contain the newly created element.</param>
		/// <param name="derivedTypesOnly">Flag to indicate whether to try creating instances of derived types (if any).</param>
		/// <returns>An instance of model element created from the Xml document.</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;			
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;					
				if (!derivedTypesOnly && String.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{						
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{				
					if (this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						
					Debug.Assert(this.derivedClasses != null);
					DomainClassInfo domainClass = null;
					if (this.derivedClasses.TryGetValue(name, out domainClass) && domainClass != null)
					{
						ParseMasterReferencesDecodersSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClass.Id) as ParseMasterReferencesDecodersSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + domainClass.Name + "!");
				
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instace of ParseMasterReferencesDecoders.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">The XmlTextReader.</param>
		/// <param name="partition">The partition which will contain the newly created element.</param>
		/// <returns>Instance of ParseMasterReferencesDecoders.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{		 
			return new ParseMasterReferencesDecoders(partition, new RoleAssignment[] { RoleAssignment.CreatePlaceholderRoleAssignment(ParseMasterReferencesDecoders.ParseMasterDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(ParseMasterReferencesDecoders.DecoderDomainRoleId) });
		}

		/// <summary>
		/// This dictionary contains lookup table of derived classes of ParseMasterReferencesDecoders, keyed by xml tag name.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Construct the lookup table for handling abstract base types.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);		
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(ParseMasterReferencesDecoders.DomainClassId);		
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;		
			if (allDescendants != null)
			{
				foreach (DomainClassInfo info in allDescendants)
				{
					Type type = info.ImplementationClass;					
	
					if (type.IsAbstract == false)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);					

						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;			  
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								Debug.Assert(!derivedClasses.ContainsKey(xmlTagName));						
								derivedClasses.Add(xmlTagName, info);
							}						
						}
					}
				}
			}
		}
		
		
		#region Moniker handling.
		/// <summary>
		/// Tries to create an instance of monikerized element from reader.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">The Xml text reader.</param>				
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship domain class Id.</param>
		/// <param name="partition">Partition where the moniker is to be serialzied in.</param>
		/// <returns>Monikerized element (or null).</returns>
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

			Moniker monikerValue = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
				string name = reader.LocalName;	
				if (String.Compare(name, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{						
					monikerValue = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{				
					if (this.derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						
					Debug.Assert(this.derivedClassMonikers != null);
					DomainClassInfo domainClass = null;
					if (this.derivedClassMonikers.TryGetValue(name, out domainClass) && domainClass != null)
					{
						ParseMasterReferencesDecodersSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClass.Id) as ParseMasterReferencesDecodersSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + domainClass.Name + "!");
				
						monikerValue = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerValue;
		}
		
		/// <summary>
		/// Creates an instance of the monikerized element from reader.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">The Xml text reader.</param>						
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship domain class Id.</param>
		/// <param name="partition">Partition where the moniker is to be serialzied in.</param>
		/// <returns>Monikerized element.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1806")]
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{			
			throw new NotSupportedException();
		}

		/// <summary>
		/// This dictionary contains lookup table of derived classes of ParseMasterReferencesDecoders, keyed by moniker tag name.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Construct the lookup table for handling abstract base types.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);		
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(ParseMasterReferencesDecoders.DomainClassId);		
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;		
			if (allDescendants != null)
			{
				foreach (DomainClassInfo info in allDescendants)
				{					
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);					
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;			  
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));						
							derivedClassMonikers.Add(monikerTagName, info);
						}						
					}
				}
			}
		}
		#endregion
		#endregion
				
		#region Write methods.
		/// <summary>
		/// Writes a moniker for this instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">The Xml text writer.</param>		
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relSerializer">Relationship Serializer.</param>
		[SuppressMessage("Microsoft.Usage", "CA1806")]
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			TagParseLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "ParseMasterReferencesDecoders");
		}

		/// <summary>
		/// Writes this instance to the Xml stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">The Xml text writer.</param>		
		/// <param name="rootElementSettings">Root element related settings.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes properties as attribute.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">The Xml text writer.</param>		
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{}

		/// <summary>
		/// Writes subelements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized.</param>
		/// <param name="writer">The Xml text writer.</param>		
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{}
		#endregion
		#endregion
		
		#region Serialization helper methods.
		/// <summary>
		/// This method gets the qualified name for a given model element.
		/// </summary>
		/// <param name="directory">Serialization context.</param>
		/// <param name="element">Model element.</param>
		/// <returns>A qualified name for an element.</returns>
		[SuppressMessage("Microsoft.Interoperability", "CA1404")]
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{	
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			ParseMasterReferencesDecoders link = element as ParseMasterReferencesDecoders;
			Debug.Assert(link != null, "Expecting an instance of ParseMasterReferencesDecoders!");
			
			ModelElement rolePlayer = link.ParseMaster;
			if (rolePlayer != null)
			{			
				DomainClassXmlSerializer serializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
		  		Debug.Assert(serializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
		  		return serializer.CalculateQualifiedName(directory, rolePlayer);
			}
			return string.Empty;
		}

		/// <summary>
		/// This method gets the Moniker Qualifier for a given model element.
		/// </summary>
		/// <param name="directory">Serialization context.</param>
		/// <param name="element">Model element.</param>
		/// <returns>Qualifier for an element.</returns>
		[SuppressMessage("Microsoft.Interoperability", "CA1404")]
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			ParseMasterReferencesDecoders link = element as ParseMasterReferencesDecoders;
			Debug.Assert(link != null, "Expecting an instance of ParseMasterReferencesDecoders!");
			
			ModelElement rolePlayer = link.ParseMaster;
			if (rolePlayer != null)
			{			
				DomainClassXmlSerializer serializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
		  		Debug.Assert(serializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
		  		return serializer.GetMonikerQualifier(directory, rolePlayer);
			}
			return string.Empty;
		}
		
		/// <summary>
		/// This method constructs Moniker from string.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="sourceElement">The element for whom this Moniker is being constructed.</param>
		/// <param name="domainClassId">DomainClassId of the element that this Moniker points to.</param>
		/// <param name="monikerString">Moniker string (which could be a qualified or an unqualified name).</param> 
		/// <param name="store">Store to find the referenced element from.</param>
		/// <returns>Moniker object constructed from the given string.</returns>		
		[SuppressMessage("Microsoft.Interoperability", "CA1404")]
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");							
			Debug.Assert(sourceElement != null);
			if (sourceElement == null)
				throw new ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is ParseMaster, "Expecting an instance of ParseMaster!");
			Debug.Assert(!string.IsNullOrEmpty(monikerString));
			if (string.IsNullOrEmpty(monikerString))
				throw new ArgumentNullException("monikerString");
			Debug.Assert(store != null);
			if (store == null)
				throw new ArgumentNullException("store");			

			MonikerKey monikerKey = null;
			if(SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				monikerKey = new MonikerKey(monikerString, ParseMasterReferencesDecoders.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");										
				string qualifier = serializer.GetMonikerQualifier(serializationContext.Directory, sourceElement as ParseMaster);
				monikerKey = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), ParseMasterReferencesDecoders.DomainClassId, domainClassId, store);			
			}
			return new Moniker(monikerKey, store);
		}
		
		/// <summary>
		/// This method gets the string that is used as the reference in Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="sourceElement">Source role player.</param>
		/// <param name="targetElement">Target element to be serialized.</param>  
		/// <remarks>
		/// The returning string could be fully qualfied or unqualified.
		/// We compare element qualifier between sourceElement and targetElement to determine whether to spit 
		/// out the fully qualified name or the unqualified name.
		/// </remarks>
		/// <returns>Reference string to be serialized.</returns>
		[SuppressMessage("Microsoft.Interoperability", "CA1404")]
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(sourceElement != null);
			if (sourceElement == null)
				throw new ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is ParseMaster, "Expecting an instance of ParseMaster!");
			Debug.Assert(targetElement != null);
			if (targetElement == null)
				throw new ArgumentNullException("targetElement");
			Debug.Assert(targetElement is Decoder, "Expecting an instance of Decoder!");
						
			DomainClassXmlSerializer targetElementSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			Debug.Assert(targetElementSerializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");

			string monikerString = targetElementSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement as Decoder);
			string targetQualifier = targetElementSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement as Decoder);

			if(!string.IsNullOrEmpty(targetQualifier))
			{
				DomainClassXmlSerializer sourceElementSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(sourceElementSerializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");					
				string sourceWrtQualifier = sourceElementSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement as ParseMaster);
				if (String.Compare(targetQualifier, sourceWrtQualifier, StringComparison.CurrentCulture) == 0)
				{
					Debug.Assert(monikerString.StartsWith(targetQualifier + "/", StringComparison.CurrentCulture));
					string unqualifiedString = monikerString.Substring(targetQualifier.Length + 1);
					if (!SimpleMonikerResolver.IsFullyQualified(unqualifiedString))
						monikerString = unqualifiedString;
				}					
			}						
			return monikerString;		
		}
		
		/// <summary>
		/// Returns a value indicating that this class of element should have Id written to the XML, or not.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Returns a value indicating what kind of form this instance is for a model reference: Local or Full form.
		/// </summary>
		/// <remarks>
		/// If a store supports Full form references, the DSL author of that store will need to override this method, and provide their own implementation of Full form references.
		/// </remarks>
		public override bool UsesFullForm
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
	#endregion
}
