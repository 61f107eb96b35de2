/*
 * Turns serialization problems into messages on a SerializationResult, each built the same way: a
 * format string is fetched by resource name in the current UI culture from the domain model's
 * shared resource manager, filled in with the current culture, and added as a Warning or an Error.
 * Messages found while reading XML are placed at the reader's current position, and moniker
 * messages use the location, line and column stored in the moniker. The two that have neither use
 * the context's location with line and column 0.
 */
namespace RalvoLin.TagParseLanguage
{
	using System;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	#region TagParseLanguageSerializationBehaviorSerializationMessages
	/// <summary>
	/// The messages that the serializers of the Tag Parsing Language add to a SerializationResult,
	/// each with the file, line and column it concerns. Errors mark the result failed.
	/// </summary>
	internal static class TagParseLanguageSerializationBehaviorSerializationMessages
	{
		/// <summary>
		/// Gets the resources that hold the message texts.
		/// </summary>
		internal static System.Resources.ResourceManager ResourceManager
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return TagParseLanguageDomainModel.SingletonResourceManager; }
		}

		/// <summary>
		/// Adds the message whose text is the named resource formatted with the arguments.
		/// </summary>
		private static void Add(SerializationContext serializationContext, XmlReader reader, SerializationMessageKind kind, string resourceName, params object[] args)
		{
			// The reader lets SerializationUtilities attach the position being read, so a problem
			// must be reported before the reader moves past the offending node.
			SerializationUtilities.AddMessage(serializationContext, kind, string.Format(CultureInfo.CurrentCulture, ResourceManager.GetString(resourceName, CultureInfo.CurrentUICulture), args), reader);
		}

		/// <summary>
		/// Adds the message for a moniker at the place where the moniker was read.
		/// </summary>
		private static void Add(SerializationResult serializationResult, Moniker moniker, SerializationMessageKind kind, string resourceName)
		{
			// The moniker object is the only format argument, so its string form fills the
			// resource's first placeholder.
			serializationResult.AddMessage(new SerializationMessage(kind, string.Format(CultureInfo.CurrentCulture, ResourceManager.GetString(resourceName, CultureInfo.CurrentUICulture), moniker), moniker.Location, moniker.Line, moniker.Column));
		}

		internal static void AmbiguousMoniker(SerializationContext serializationContext, string moniker, ModelElement element1, ModelElement element2)
		{
			// No reader is at hand here, so the message gets the context's location with line and
			// column 0; both colliding elements are named through
			// SerializationUtilities.GetElementName.
			serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, string.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("AmbiguousMoniker", CultureInfo.CurrentUICulture), moniker, SerializationUtilities.GetElementName(element1), SerializationUtilities.GetElementName(element2)), serializationContext.Location, 0, 0));
		}

		internal static void AmbiguousSchema(SerializationContext serializationContext, XmlReader reader, string targetNamespace, string schemaLocation)
		{
			Add(serializationContext, reader, SerializationMessageKind.Warning, "AmbiguousSchema", targetNamespace, schemaLocation);
		}

		internal static void CannotMonikerizeElement(SerializationContext serializationContext, string className)
		{
			serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, string.Format(CultureInfo.CurrentCulture, ResourceManager.GetString("CannotMonikerizeElement", CultureInfo.CurrentUICulture), className), serializationContext.Location, 0, 0));
		}

		internal static void DanglingRelationship(SerializationContext serializationContext, XmlReader reader, string relationshipName)
		{
			Add(serializationContext, reader, SerializationMessageKind.Warning, "DanglingRelationship", relationshipName);
		}

		internal static void ExpectingShortFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
			// Only the short Type.Name goes into the text, not the namespace-qualified name.
			Add(serializationContext, reader, SerializationMessageKind.Warning, "ExpectingShortFormRelationship", relationshipType.Name);
		}

		internal static void IgnoredPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			// Argument order is value, property name, type name, so the resource's placeholders 0,
			// 1 and 2 follow that order; InvalidPropertyValue below uses the same order but raises
			// an Error, not a Warning.
			Add(serializationContext, reader, SerializationMessageKind.Warning, "IgnoredPropertyValue", value, propertyName, propertyType.Name);
		}

		internal static void InvalidPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			Add(serializationContext, reader, SerializationMessageKind.Error, "InvalidPropertyValue", value, propertyName, propertyType.Name);
		}

		internal static void MissingId(SerializationContext serializationContext, XmlReader reader, Guid id)
		{
			// reader.LocalName supplies the name of the element under the reader as placeholder 0,
			// and the Guid fills placeholder 1.
			Add(serializationContext, reader, SerializationMessageKind.Warning, "MissingId", reader.LocalName, id);
		}

		internal static void MissingMoniker(SerializationContext serializationContext, XmlReader reader, string monikerAttributeName)
		{
			Add(serializationContext, reader, SerializationMessageKind.Error, "MissingMoniker", reader.LocalName, monikerAttributeName);
		}

		internal static void MonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
			// Reported as a Warning at the moniker's own position; UnresolvedMoniker below takes
			// the same path with Error.
			Add(serializationResult, moniker, SerializationMessageKind.Warning, "MonikerResolvedToDuplicateLink");
		}

		internal static void NoSchema(SerializationContext serializationContext, XmlReader reader, string targetNamespace)
		{
			Add(serializationContext, reader, SerializationMessageKind.Warning, "NoSchema", targetNamespace);
		}

		internal static void SchemaValidationError(SerializationContext serializationContext, XmlReader reader, string message)
		{
			Add(serializationContext, reader, SerializationMessageKind.Error, "SchemaValidationError", message);
		}

		internal static void UnexpectedXmlElement(SerializationContext serializationContext, XmlReader reader)
		{
			Add(serializationContext, reader, SerializationMessageKind.Warning, "UnexpectedXmlElement", reader.LocalName);
		}

		internal static void UnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
		{
			Add(serializationResult, moniker, SerializationMessageKind.Error, "UnresolvedMoniker");
		}

		internal static void VersionMismatch(SerializationContext serializationContext, XmlReader reader, Version expectedVersion, Version foundVersion)
		{
			// The found version precedes the expected one in the arguments, the reverse of this
			// method's parameters, so placeholder 1 is the found version and placeholder 2 the
			// expected one.
			Add(serializationContext, reader, SerializationMessageKind.Warning, "VersionMismatch", reader.LocalName, foundVersion, expectedVersion);
		}
	}
	#endregion
}
