namespace RalvoLin.TagParseLanguage {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	
	public class TagParseHasParseMasterSerializer : DomainRelationshipXmlSerializer {
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Constructor</summary>
		public TagParseHasParseMasterSerializer() {
		}

		/// <summary>
		/// Name of the xml tag used when serializing instances of the TagParseHasParseMaster
		/// </summary>
		public override string XmlTagName {
			[DebuggerStepThrough()]
			get {
				return "tagParseHasParseMaster";
			}
		}

		/// <summary>
		/// Name of the xml tag used when monikerizing instances of the TagParseHasParseMaster
		/// </summary>
		/// <remarks>Not supported on Embeddings</remarks>
		public override string MonikerTagName {
			[DebuggerStepThrough()]
			get {
				return string.Empty;
			}
		}

		/// <summary>
		/// Name of the xml attribute used when writing out the monikerized form of the element
		/// </summary>
		/// <remarks>Not supported on Embeddings</remarks>
		public override string MonikerAttributeName {
			[DebuggerStepThrough()]
			get {
				return string.Empty;
			}
		}

		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed) {
				if (!reader.IsEmptyElement) {
					SerializationUtilities.SkipToFirstChild(reader);
					ReadTargetRolePlayer(serializationContext, element, reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
							TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else {
					TagParseLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TagParseHasParseMaster");
				}
			}
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Read in element using class ParseMaster from provided reader
		/// </summary>
		/// <param name="element">TagParseHasParseMaster to restore the state into</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");

			ModelElement rolePlayer = null;
			DomainClassXmlSerializer rolePlayerSerializer = serializationContext.Directory.GetSerializer(ParseMaster.DomainClassId);
			Debug.Assert(rolePlayerSerializer != null, "Cannot find serializer for ParseMaster!");
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
				rolePlayer = rolePlayerSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (rolePlayer != null) {
					DomainRoleInfo.SetRolePlayer(element as ElementLink, TagParseHasParseMaster.ParseMasterDomainRoleId, rolePlayer);
					DomainClassXmlSerializer implSerializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
					Debug.Assert(implSerializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
					implSerializer.Read(serializationContext, rolePlayer, reader);
					break;
				}
				else {
					TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			if (rolePlayer == null) {
				TagParseLanguageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TagParseHasParseMaster");
			}
		}
		
		/// <summary>
		/// Read properties of TagParseHasParseMaster class from provided reader and set corresponding state
		/// </summary>
		/// <param name="element">TagParseHasParseMaster to restore the state into</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) { 
		}
		
		/// <summary>
		/// Read elements of TagParseHasParseMaster class from provided reader and set corresponding state
		/// </summary>
		/// <param name="element">TagParseHasParseMaster to restore the state into</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) { 
		}

		/// <summary>
		/// Try to create the instance based on the content of the reader. 
		/// </summary>
		/// <returns>In case the instance can be instantiated based on the data in the reader, the method returns TagParseHasParseMaster,
		/// otherwise null is returned</returns>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">The xml reader</param>
		/// <param name="partition">The partition that the instance that to be created will be assigned to</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		
		/// <summary>
		/// Create a instance of TagParseHasParseMaster from specified reader
		/// </summary>
		/// <param name="partition">the partition where the element will be created in</param>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly) {
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
				string name = reader.LocalName;
				if (!derivedTypesOnly && string.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0) {
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else {
					if (derivedClasses == null) this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClass = null;
					if (this.derivedClasses.TryGetValue(name, out derivedClass) && derivedClass != null) {
						TagParseHasParseMasterSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as TagParseHasParseMasterSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Create a TagParseHasParseMaster
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			return new TagParseHasParseMaster(partition, new RoleAssignment[] {
				RoleAssignment.CreatePlaceholderRoleAssignment(TagParseHasParseMaster.TagParseDomainRoleId),
				RoleAssignment.CreatePlaceholderRoleAssignment(TagParseHasParseMaster.ParseMasterDomainRoleId),
			});
		}

		//Builds a dictionary of <xml tag, DomainClassInfo>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			Debug.Assert(derivedClasses == null);
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(TagParseHasParseMaster.DomainClassId);
			Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> derivedClassesCollection = domainClassInfo.AllDescendants;
			if (derivedClassesCollection != null) {
				foreach (DomainClassInfo derivedClass in derivedClassesCollection) {
					Type derivedClassType = derivedClass.ImplementationClass;
					if (!derivedClassType.IsAbstract) {
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedSerializer != null) {
							string uniqueName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(uniqueName)) {
								Debug.Assert(!derivedClasses.ContainsKey(uniqueName));
								derivedClasses.Add(uniqueName, derivedClass);
							}
						}
					}
				}
			}
		}

		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition) {
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
				string name = reader.LocalName;
				if (string.Compare(name, this.MonikerTagName, StringComparison.CurrentCulture) == 0) {
					result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					if (derivedClassMonikers == null) this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(name, out derivedClass) && derivedClass != null) {
						TagParseHasParseMasterSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as TagParseHasParseMasterSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition) {
			throw new System.NotSupportedException();
		}

		//Builds a dictionary of <xml tag, DomainClassInfo>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(TagParseHasParseMaster.DomainClassId);
			Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> derivedClassesCollection = domainClassInfo.AllDescendants;
			if (derivedClassesCollection != null) {
				foreach (DomainClassInfo derivedClass in derivedClassesCollection) {
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedSerializer != null) {
						string uniqueName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(uniqueName)) {
							Debug.Assert(!derivedClassMonikers.ContainsKey(uniqueName));
							derivedClassMonikers.Add(uniqueName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write the moniker representation of the elementLink's role player for this domain relationship
		/// </summary>
		/// <remarks>Not supported for Embedding relationships</remarks>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">element for which to write the moniker for</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
			TagParseLanguageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "TagParseHasParseMaster");
		}

		/// <summary>
		/// Write the property of the relationship as xml attribute and the element itself. 
		/// </summary>
		/// <remarks>Not supported for Embedding relationships</remarks>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">element to be written</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) {
			throw new System.NotSupportedException();
		}
		
		/// <summary>
		/// Write properties of TagParseHasParseMaster as xml attributes
		/// </summary>
		/// <param name="element">The instance of TagParseHasParseMaster whose state is getting persisted</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { 
		}
		
		/// <summary>
		/// Write elements of TagParseHasParseMaster
		/// </summary>
		/// <param name="element">The instance of TagParseHasParseMaster whose state is getting persisted</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { 
		}

		/// <summary>
		/// Get the qualified name of the relationship instance
		/// </summary>
		/// <param name="directory">Serializer directory</param>
		/// <param name="element">instance of TagParseHasParseMaster element</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");

			TagParseHasParseMaster tagParseHasParseMaster = element as TagParseHasParseMaster;
			Debug.Assert(tagParseHasParseMaster != null, "Expecting an instance of TagParseHasParseMaster!");
			ModelElement targetRolePlayer = tagParseHasParseMaster.TagParse;
			if (targetRolePlayer != null) {
				DomainClassXmlSerializer implSrl = directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
				Debug.Assert(implSrl != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
				return implSrl.CalculateQualifiedName(directory, targetRolePlayer);
			}
			return string.Empty;
		}

		/// <summary>
		/// Get the qualifier for monikerized relationship instance (interim architecture)
		/// </summary>
		/// <param name="directory">Serializer directory</param>
		/// <param name="element">instance of TagParseHasParseMaster element</param>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");

			TagParseHasParseMaster tagParseHasParseMaster = element as TagParseHasParseMaster;
			Debug.Assert(tagParseHasParseMaster != null, "Expecting an instance of TagParseHasParseMaster!");
			ModelElement targetRolePlayer = tagParseHasParseMaster.TagParse;
			if (targetRolePlayer != null) {
				DomainClassXmlSerializer implSrl = directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
				Debug.Assert(implSrl != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
				return implSrl.GetMonikerQualifier(directory, targetRolePlayer);
			}
			return string.Empty;
		}
		
		/// <summary>
		///  This domain model relationship seriailzer does NOT persist the value of the GUID
		/// </summary>
		public override bool SerializesId {
			get { return false; }
		}

		/// <summary>
		/// This relationship serializer does NOT write the element with the full form
		/// </summary>
		public override bool UsesFullForm{
			get { return false; }
		}
	}
}
