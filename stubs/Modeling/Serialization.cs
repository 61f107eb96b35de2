// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): the XML serialization
// framework the generated serializers build on (directory, behaviors, context, result, messages,
// utilities) and monikers, resolved by the SimpleMonikerResolvers when a serializing transaction commits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Microsoft.VisualStudio.Modeling
{
	public enum SerializationMessageKind { Info, Warning, Error }

	public class SerializationMessage
	{
		public SerializationMessage(SerializationMessageKind kind, string message, string location, int line, int column)
		{
			Kind = kind;
			Message = message;
			Location = location;
			Line = line;
			Column = column;
		}

		public SerializationMessageKind Kind { get; }
		public string Message { get; }
		public string Location { get; }
		public int Line { get; }
		public int Column { get; }

		public override string ToString() => string.Format(CultureInfo.CurrentCulture, "{0}({1},{2}): {3}: {4}", Location, Line, Column, Kind, Message);
	}

	public class SerializationResult : IEnumerable<SerializationMessage>
	{
		private readonly List<SerializationMessage> messages = new List<SerializationMessage>();

		public bool Failed { get; set; }

		public void AddMessage(SerializationMessage message)
		{
			messages.Add(message);
			if (message.Kind == SerializationMessageKind.Error)
				Failed = true;
		}

		public IEnumerator<SerializationMessage> GetEnumerator() => messages.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class SerializationException : Exception
	{
		public SerializationException(SerializationResult result)
			: base(string.Join(Environment.NewLine, result.Select(m => m.ToString())))
		{
		}
	}

	public class SerializationContext
	{
		public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult result)
		{
			Directory = directory;
			Location = location;
			Result = result;
		}

		public DomainXmlSerializerDirectory Directory { get; }
		public string Location { get; }
		public SerializationResult Result { get; }
		public bool WriteOptionalPropertiesWithDefaultValue { get; set; }
	}

	public class RootElementSettings
	{
		public string SchemaTargetNamespace { get; set; }
		public Version Version { get; set; }
	}

	public interface ISchemaResolver
	{
		IList<string> ResolveSchema(string targetNamespace);
	}

	public static class SerializationUtilities
	{
		public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, Exception exception)
		{
			XmlException xml = exception as XmlException;
			serializationContext.Result.AddMessage(new SerializationMessage(kind, exception.Message, serializationContext.Location, xml?.LineNumber ?? 0, xml?.LinePosition ?? 0));
		}

		/// <summary>Adds a message at the reader's position.</summary>
		public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, string message, XmlReader reader)
		{
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			serializationContext.Result.AddMessage(new SerializationMessage(kind, message, serializationContext.Location, lineInfo?.LineNumber ?? 0, lineInfo?.LinePosition ?? 0));
		}

		public static void AddValidationMessage(SerializationResult serializationResult, ValidationMessage validationMessage)
		{
			SerializationMessageKind kind = validationMessage.Type == ViolationType.Error ? SerializationMessageKind.Error
				: validationMessage.Type == ViolationType.Warning ? SerializationMessageKind.Warning : SerializationMessageKind.Info;
			serializationResult.AddMessage(new SerializationMessage(kind, validationMessage.Description, validationMessage.File, validationMessage.Line, validationMessage.Column));
		}

		public static string GetElementName(ModelElement element)
		{
			DomainPropertyInfo name = element.GetDomainClass().NameDomainProperty;
			return name != null ? (string)name.GetValue(element) : element.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		public static string GetString<T>(SerializationContext serializationContext, T value)
			=> TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);

		public static bool TryGetValue<T>(string value, out T result)
		{
			try
			{
				result = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
				return true;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is NotSupportedException || e is OverflowException)
			{
				result = default(T);
				return false;
			}
		}

		/// <summary>
		/// This stub returns the value unchanged, while the SDK's method turns XML escape sequences
		/// back into their characters.
		/// </summary>
		public static string UnescapeXmlString(string value) => value;

		/// <summary>Moves past the current element (or end tag) to the next element or end tag.</summary>
		public static void Skip(XmlReader reader)
		{
			if (reader.NodeType == XmlNodeType.Element)
				reader.Skip();
			else
				reader.Read();
			MoveToElementOrEnd(reader);
		}

		/// <summary>Moves into the current element, to its first child element or its end tag.</summary>
		public static void SkipToFirstChild(XmlReader reader)
		{
			reader.Read();
			MoveToElementOrEnd(reader);
		}

		private static void MoveToElementOrEnd(XmlReader reader)
		{
			while (!reader.EOF && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement)
				reader.Read();
		}
	}

	public struct DomainXmlSerializerDirectoryEntry
	{
		public DomainXmlSerializerDirectoryEntry(Guid domainClassId, Type serializerType)
		{
			DomainClassId = domainClassId;
			SerializerType = serializerType;
		}

		public Guid DomainClassId { get; }
		public Type SerializerType { get; }
	}

	public abstract class DomainXmlSerializationBehavior
	{
		protected DomainXmlSerializationBehavior()
		{
		}

		public abstract ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers { get; }
	}

	public class DomainXmlSerializerDirectory
	{
		private readonly Dictionary<Guid, DomainClassXmlSerializer> serializers = new Dictionary<Guid, DomainClassXmlSerializer>();

		public void AddBehavior(DomainXmlSerializationBehavior behavior)
		{
			foreach (DomainXmlSerializerDirectoryEntry entry in behavior.AllSerializers)
				serializers[entry.DomainClassId] = (DomainClassXmlSerializer)Activator.CreateInstance(entry.SerializerType);
		}

		internal DomainClassXmlSerializer FindSerializerByTag(string xmlTagName) => serializers.Values.FirstOrDefault(s => s.XmlTagName == xmlTagName);
		internal DomainClassXmlSerializer FindSerializerByMonikerTag(string monikerTagName) => serializers.Values.FirstOrDefault(s => s.MonikerTagName == monikerTagName);

		public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
		{
			DomainClassXmlSerializer serializer;
			return serializers.TryGetValue(domainClassId, out serializer) ? serializer : null;
		}
	}

	public abstract class DomainClassXmlSerializer
	{
		protected DomainClassXmlSerializer()
		{
		}

		public abstract string XmlTagName { get; }
		public abstract string MonikerTagName { get; }
		public abstract string MonikerAttributeName { get; }

		public abstract void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader);
		public abstract ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition);
		protected abstract ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition);
		public abstract Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition);
		protected abstract Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition);
		public abstract void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer);
		public abstract void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings);
		public abstract string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element);
		public abstract string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element);

		public void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer) => Write(serializationContext, element, writer, null);

		public virtual void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
			=> Read(serializationContext, element, reader);

		public virtual void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
			=> Write(serializationContext, element, writer, new RootElementSettings());
	}

	public abstract class DomainRelationshipXmlSerializer : DomainClassXmlSerializer
	{
		protected DomainRelationshipXmlSerializer()
		{
		}

		public abstract bool SerializesId { get; }
		public abstract bool UsesFullForm { get; }
		public abstract ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition);

		public virtual Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
			=> new Moniker(new MonikerKey(monikerString, Guid.Empty, domainClassId, store), store);

		public virtual string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
			=> serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id).CalculateQualifiedName(serializationContext.Directory, targetElement);
	}

	public class MonikerKey
	{
		/// <summary>
		/// This stub keeps only the key and the class id and drops the relationship id and store,
		/// which the SDK's MonikerKey keeps.
		/// </summary>
		public MonikerKey(string key, Guid domainRelationshipId, Guid domainClassId, Store store)
		{
			Key = key;
			DomainClassId = domainClassId;
		}

		public string Key { get; }
		public Guid DomainClassId { get; }
	}

	public class Moniker
	{
		public Moniker(MonikerKey key, Store store)
		{
			MonikerKey = key;
			Store = store;
		}

		public MonikerKey MonikerKey { get; }
		public Store Store { get; }
		public string Location { get; set; }
		public int Line { get; set; }
		public int Column { get; set; }

		public override string ToString() => MonikerKey.Key;
	}

	public interface IMonikerResolver
	{
		/// <summary>The element that the moniker names, or null.</summary>
		ModelElement ResolveMoniker(Moniker moniker);
	}

	public class AmbiguousMonikerException : Exception
	{
		public AmbiguousMonikerException(string moniker, ModelElement element)
			: base("The moniker '" + moniker + "' names more than one element.")
		{
			Moniker = moniker;
			Element = element;
		}

		public string Moniker { get; }
		public ModelElement Element { get; }
	}

	/// <summary>Resolves monikers to the element of the moniker's class whose qualified name is the moniker's key.</summary>
	public abstract class SimpleMonikerResolver : IMonikerResolver, IDisposable
	{
		private readonly Store store;
		private readonly Dictionary<string, ModelElement> processed = new Dictionary<string, ModelElement>();

		protected SimpleMonikerResolver(Store store)
		{
			this.store = store;
		}

		public SerializationContext SerializationContext { get; set; }
		protected bool IsDisposed { get; private set; }

		protected abstract bool CanBeMonikerized(DomainClassInfo domainClassInfo);
		protected abstract string CalculateQualifiedName(ModelElement element);
		protected abstract void OnUnresolvedMoniker(SerializationResult serializationResult, Moniker moniker);
		protected abstract string UnresolvedMonikerExceptionMessage { get; }

		protected virtual void OnMonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
		}

		/// <summary>Called when two elements give the same moniker; throws AmbiguousMonikerException naming the first.</summary>
		protected virtual void OnAmbiguousMoniker(SerializationContext context, string moniker, ModelElement element1, ModelElement element2)
		{
			throw new AmbiguousMonikerException(moniker, element1);
		}

		public static bool IsFullyQualified(string moniker) => moniker != null && moniker.StartsWith("/", StringComparison.Ordinal);

		private static string Normalize(string key) => key.TrimStart('/');

		private static DomainClassInfo MonikerRoot(DomainClassInfo info)
		{
			while (info.BaseDomainClass != null && info.BaseDomainClass.DomainModel.Id != CoreDomainModel.DomainModelId)
				info = info.BaseDomainClass;
			return info;
		}

		/// <summary>Records the element's moniker, reporting a clash with an element recorded before.</summary>
		public void ProcessAddedElement(ModelElement element)
		{
			DomainClassInfo info = element.GetDomainClass();
			if (IsDisposed || !CanBeMonikerized(info))
				return;
			string key = MonikerRoot(info).Id + ":" + Normalize(CalculateQualifiedName(element));
			ModelElement existing;
			if (processed.TryGetValue(key, out existing) && existing != element)
				OnAmbiguousMoniker(SerializationContext, CalculateQualifiedName(element), existing, element);
			else
				processed[key] = element;
		}

		public ModelElement ResolveMoniker(Moniker moniker)
		{
			string key = Normalize(moniker.MonikerKey.Key);
			ModelElement found = store.ElementDirectory.FindElements(moniker.MonikerKey.DomainClassId)
				.FirstOrDefault(e => !e.IsDeleted && string.Equals(Normalize(CalculateQualifiedName(e)), key, StringComparison.Ordinal));
			return found;
		}

		internal void ReportUnresolved(Moniker moniker) => OnUnresolvedMoniker(SerializationContext?.Result, moniker);
		internal void ReportDuplicateLink(Moniker moniker) => OnMonikerResolvedToDuplicateLink(SerializationContext?.Result, moniker);

		public void Dispose()
		{
			IsDisposed = true;
			processed.Clear();
		}
	}

	internal static class MonikerResolution
	{
		/// <summary>
		/// Fills the roles left to monikers in a serializing transaction. A link whose moniker names
		/// no element, or that would repeat a link already there, is deleted.
		/// </summary>
		internal static void ResolvePending(Store store, Transaction transaction)
		{
			List<PendingMoniker> pending = transaction.Monikers.ToList();
			transaction.Monikers.Clear();
			foreach (PendingMoniker item in pending)
			{
				if (item.Link.IsDeleted)
					continue;
				DomainClassInfo target = store.DomainDataDirectory.GetDomainClass(item.Moniker.MonikerKey.DomainClassId);
				IMonikerResolver resolver = store.FindMonikerResolver(target.DomainModel.Id);
				ModelElement player = resolver?.ResolveMoniker(item.Moniker);
				if (player == null)
				{
					if (item.Link.ReportsUnresolvedMonikers)
						(resolver as SimpleMonikerResolver)?.ReportUnresolved(item.Moniker);
					item.Link.Delete(item.Link.GetDomainRelationship().DomainRoles.Select(r => r.Id).ToArray());
					continue;
				}
				ModelElement other = item.Link.GetRolePlayer(item.Role.OppositeDomainRole);
				bool duplicate = other != null && other.GetLinks(item.Role.OppositeDomainRole).Any(l => l != item.Link && l.GetRolePlayer(item.Role) == player);
				item.Link.SetRolePlayer(item.Role, player);
				if (duplicate)
				{
					(resolver as SimpleMonikerResolver)?.ReportDuplicateLink(item.Moniker);
					item.Link.Delete();
				}
			}
		}
	}
}
