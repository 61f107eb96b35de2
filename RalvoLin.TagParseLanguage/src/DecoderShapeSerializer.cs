using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
namespace RalvoLin.TagParseLanguage
{
	#region DecoderShapeSerializer class
	
	public class DecoderShapeSerializer : Microsoft.VisualStudio.Modeling.Diagrams.NodeShapeSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
	#region Constructor
		
		/// <summary>
		/// The default constructor
		/// </summary>
		public DecoderShapeSerializer()
		{
		}
	
	#endregion
	#region Serializer element properties

		
		/// <summary>
		/// Gets the XML tag for the compartment element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "decoderShape"; }
		}
		
		
		/// <summary>
		/// Gets the XML tag for the compartment element's moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "decoderShapeMoniker"; }
		}
		
		
		/// <summary>
		/// Gets XML tag for the compartment element's moniker attribute.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}
	
	#endregion
	#region Deserialization maunal code

		
		/// <summary>
		/// Overridden method for deserializing Shape element instances from XML.
		/// </summary>
		/// <param name="serializationContext">The context used for the Read operation. Contains the Directory for retrieving additional Domain Class-specific serializers, the FileName, and the Result object for tracking error information.</param>
		/// <param name="element">The model element being deserialized</param>
		/// <param name="reader">The XmlReader to be used for the Read operation.</param>
		/// <remarks>This method uses the defined XML serialization behavior to deserialize the specified XML element content into a semantic model element instance. This method will determine whether the specified XmlReader (set to the current XmlNode) is a valid XML serialization element (child element or embedded relationship element) and then select the appropriate custom serializer to use for deserializing the child element subtree.</remarks>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			#region Check parameter values (optional)
			#region Debug-only validation 
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			#endregion
			#endregion
			
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Next read any element properties and nested element/relationship
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Skip past xml
					SerializationUtilities.SkipToFirstChild(reader);

					// Iterate to read in properties
					while (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
					{
						base.ReadElements(serializationContext, element, reader);
						// Check if unexpedted element
						if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
						{
								TagParseLanguageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
								SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Processed this element, move to next one.
			SerializationUtilities.Skip(reader);
		}
		
		
		/// <summary>
		/// Overridden method for trying to create an instance (if necessary) of an instance of this class.
		/// </summary>
		/// <param name="serializationContext">The context used for the Read operation. Contains the Directory for retrieving additional Domain Class-specific serializers, the FileName, and the Result object for tracking error information.</param>
		/// <param name="reader">The XmlReader to be used for the Read operation.</param>
		/// <param name="partition">The partition where any new instance should be created.</param>
		/// <returns>A new instance of a domain class that corresponds to the specified XML element or null of the element cannot be resolved to a valid serializer implementation.</returns>
		/// <remarks>This method is called by the Read() method when the serializer needs to create a ModelElement instance corresponding to the specified XML element, such as when creating the model's root element, or one of the nested child elements. The serializer will examine the incoming XmlReader (positioned on an XmlNode) and determine whether a new ModelElement instance needs to be created, which could occur if the serializer encounters an XML element (node) representing an extended version of the semantic model element or a different DomainClass that is not part of the root node's aggregate hierarchy. This method is overridden from the DomainClassXmlSerializer base class.</remarks>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Check parameter values
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
		 	Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			#endregion
			
			ModelElement result = null;
			
			// Verify that the XML reader is pointing at a valid XmlNode
			if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
			{
				string qualifiedName = reader.LocalName;
					
				// Check the current node to determine what we should do
				if (string.Compare(qualifiedName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// We've got an element that matches this DomainClass, so no new instance is needed
					result = CreateInstance(serializationContext, reader, partition);
				}
				else
				{	
					// Check for derived classes serializer
					if(derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClasses != null);						
					DomainClassInfo domainInfo = null;
					if (derivedClasses.TryGetValue(qualifiedName, out domainInfo) && domainInfo != null)
					{
						DecoderShapeSerializer serial = (DecoderShapeSerializer)(serializationContext.Directory.GetSerializer(domainInfo.Id) as DecoderShapeSerializer);
						Debug.Assert(serial != null, "Cannot find serializer for " + domainInfo.Name + "!");
						result = serial.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}
			
		
		/// <summary>
		/// Current method for instantiting an instance of this domain class.
		/// </summary>
		/// <returns>A new model element instance of the specified type in the specified partition (null if not).</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			Guid newId;
			ModelElement result;
			try
			{
				if (string.IsNullOrEmpty(idString))
				{
					// Log an error
					newId = Guid.NewGuid();
					TagParseLanguageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newId);
				}
				else
				{
					newId = new Guid(idString);
				}
				result = new DecoderShape(partition, new Microsoft.VisualStudio.Modeling.PropertyAssignment(ElementFactory.IdPropertyAssignment, newId));
			}
			catch (System.ArgumentNullException)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				result = null;
			}
			catch (System.FormatException)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				result = null;
			}
			catch (System.OverflowException)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				result = null;
			}
			return result;
		}
		
		/// <summary>
		/// Helper method to construct a look-up table of all derived classes
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(DecoderShape.DomainClassId);
			Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
			if (allDescendants != null)
			{
				System.Type implType;
				DomainClassXmlSerializer serializer;
				string tagName;
				foreach(DomainClassInfo info in allDescendants)
				{
					implType = info.ImplementationClass;
					if (!implType.IsAbstract)
					{
						serializer = serializationContext.Directory.GetSerializer(info.Id);
						if (serializer != null) 
						{
							tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Resolve any conflicts
								Debug.Assert(!derivedClasses.ContainsKey(tagName));
								derivedClasses.Add(tagName, info);
							}
						}
					}
				}
			}
		}
	
	#endregion
	#region Deserializing monikers

		
		/// <summary>
		/// Overridden method for deserializing the moniker information for the named or property-associated element referenced from an embedded or linked element.
		/// </summary>
		/// <param name="serializationContext">The context used for the Read operation. Contains the Directory for retrieving additional Domain Class-specific serializers, the FileName, and the Result object for tracking error information.</param>
		/// <param name="reader">The XmlReader to be used for the Read operation.</param>
		/// <param name="sourceRolePlayer">The element acting as the source role player for the Moniker being read.</param>
		/// <param name="relDomainClassId">The relationship the Moniker is expected to be played across.</param>
		/// <param name="partition">The partition other partitions can add a moniker to.</param>
		/// <returns>A Moniker instance corresponding to the Moniker's Xml element information, or null if the Moniker could not be created.</returns>
		/// <remarks>This method is called by the Read() method when the serializer detects an XmlNode that corresponds to a named or property-valued element from another element (the source) that is referenced through the relDomainClassId relationship. The serializer will examine the incoming XmlReader (positioned on an XmlNode) and determine whether the Moniker should be created based on the source element, the name of the Moniker node (a custom xml element name generated under the source element), and custom xml serialization information that has been defined in the model. This method will only be called when the above conditions are satisfied, thus the method should always create (and possible log an error if one occurred). This method is overridden from the Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer base class.</remarks>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Check parameter values
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
		 	Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			#endregion
			
			Microsoft.VisualStudio.Modeling.Moniker result = null;

			if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
			{
				string qualifiedName = reader.LocalName;
				
				// Check the current node to determine what we should do
				if (string.Compare(qualifiedName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// We've got an element that matches this DomainClass, so no new Moniker is needed
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check for derived classes serializer
					if(derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					
					Debug.Assert(derivedClassMonikers != null);

					DomainClassInfo domainInfo = null;
					if (derivedClassMonikers.TryGetValue(qualifiedName, out domainInfo) && domainInfo != null)
					{
						DecoderShapeSerializer serial =	(DecoderShapeSerializer)(serializationContext.Directory.GetSerializer(domainInfo.Id) as DecoderShapeSerializer);
						Debug.Assert(serial != null, "Cannot find serializer for " + domainInfo.Name + "!");
						result = serial.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}
		
		/// <summary>Current method for creating a Moniker from the specified XmlNode.</summary>
		/// <returns>A Moniker the Moniker from the XML element, or null if the Moniker could not be created from the Xml Node.</returns>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// We write out the moniker as an attribute now, for efficiency...
			string monikerAttribute = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerAttribute))
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid id = new Guid(monikerAttribute);
				monikerAttribute = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				Microsoft.VisualStudio.Modeling.Moniker result = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(monikerAttribute, relDomainClassId, DecoderShape.DomainClassId, partition.Store), partition.Store);
				result.Location = serializationContext.Location;
				System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					result.Line = lineInfo.LineNumber;
					result.Column = lineInfo.LinePosition;
				}
				return result;
			}
			catch (System.FormatException)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerAttribute);
				return null;
			}
			catch (System.OverflowException)
			{
				TagParseLanguageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerAttribute);
				return null;
			}
		}

		/// <summary>
		/// Helper method to construct a look-up table of all derived classes
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(DecoderShape.DomainClassId);
			Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
			if (allDescendants != null)
			{
				DomainClassXmlSerializer serializer;
				string tagName;
				foreach(DomainClassInfo info in allDescendants)
				{
					serializer = serializationContext.Directory.GetSerializer(info.Id);
					if (serializer != null)
					{
						tagName = serializer.MonikerTagName ;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Resolve any conflicts
							Debug.Assert(!derivedClassMonikers.ContainsKey(tagName));						
							derivedClassMonikers.Add(tagName, info);
						}
					}
				}
			}
		}
		#endregion
	#region Serialization maunal code
		
		/// <summary>
		/// Overrided method for serializing an element as a moniker reference to the existing element.
		/// </summary>
		/// <param name="serializationContext">The context used for the Write operation. Contains the Directory of Domain Class-specific serializers, the FileName, and the Result object for tracking error information.</param>
		/// <param name="element">The model element to serialize as a moniker reference in the XmlWriter context.</param>
		/// <param name="writer">The XmlWriter to be used for the Write operation.</param>
		/// <remarks>This method is called by the Write() method when a instance of the containedModelElement needs to be serialized as a moniker reference in the XML document referencing the linkedModelElement. It must ensure that the linkedModelElement already has a valid moniker, and then serialize the XML content into the supplied XmlWriter context. This method is overridden from the DomainClassXmlSerializer base class.</remarks>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check parameter values
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");
			#endregion
			
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));

			writer.WriteStartElement(this.MonikerTagName);

			writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Overridden method for serializing an aggregate model element.
		/// </summary>
		/// <param name="serializationContext">The context used for the Write operation. Contains the Directory of Domain Class-specific serializers, the FileName, and the Result object for tracking error information.</param>
		/// <param name="element">The model element to serialize as the root element in the XmlWriter context.</param>
		/// <param name="writer">The XmlWriter to be used for the Write operation.</param>
		/// <param name="rootElementSettings">The settings governing the Write operation of the root XmlNode.</param>
		/// <remarks>This method is called by the Write() method when an instance of the rootModelElement needs to be serialized as the root element in the XML document. It must serialize the element as a valid XmlNode representing this element type, and then serialize all the aggregate child elements and relationships using recursive calls to the Write() method. This method is overridden from the Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer base class.</remarks>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			#region Check parameter values
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			#endregion
			
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			
			// Write each non-empty property into the XML
			WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Only write embedded elements and links if no errors
			if (!serializationContext.Result.Failed)
			{
				// Iterate and write embedded elements and relationships
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>Current method for calculating the name to serialize when using this serializer to write an Xml moniker for the specified instance of a model element.</summary>
		/// <returns>A string representing the qualified name of the moniker.</returns>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Check parameter values
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			#endregion
			
			DecoderShape elementInstance = element as DecoderShape;
			Debug.Assert(elementInstance != null, "Expecting an instance of " + "DecoderShape" + "!");
			return elementInstance.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		
		
		/// <summary>
		/// Overridden method for determining the moniker qualifier for the specified element. Returns any additional string data required in order to serialize an Xml element name for embedded moniker.
		/// </summary>
		/// <param name="directory">The directory of domain class serializers.</param>
		/// <param name="element">The model element.</param>
		/// <returns>An empty string since there's no inheritance.</returns>
		/// <remarks>This method is called by the Write() method when creating an embedded moniker and needs to calculate suffix data for the moniker element XmlNode. The Write() method will call this method to obtain the suffix for the element and then use this data in a call to DomainXmlSerializerDirectory.GetMonikerTagName().</remarks>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Check parameter values
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			#endregion
			
			return string.Empty; 
		}

		#endregion
	}
	#endregion
}
#pragma warning restore 1591
