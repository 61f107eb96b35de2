/*
 * Loads and saves a TagParse model root and its TagParseLanguageDiagram as XML files, and can also
 * render a model as an XML string. The short public overloads only fill in defaults, such as a new
 * SerializationResult, the store's default partition, UTF-8 and false for optional properties, and
 * then pass everything to one full overload. Loading needs a transaction already open on the
 * store: it opens a nested transaction, points the moniker resolvers at the current context, reads
 * the root element, falls back to an empty element and then runs Load validation through a
 * temporary observer. Saving always serializes into memory first, and files on disk are written
 * only if the shared SerializationResult has not failed. The serializer directory is built lazily
 * once per helper, the moniker resolvers stay registered in the store across calls, and the sealed
 * subclass supplies one shared instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// The base class for loading and saving a TagParseLanguage model and diagram.
	/// </summary>
	/// <remarks>Client code should not depend upon this class, but should instead 
	/// depend upon the generated helper class <see cref="TagParseLanguageSerializationHelper"/>.
	/// </remarks>
	public abstract class TagParseLanguageSerializationHelperBase
	{
		#region Member variables

		#region Directory
		/// <summary>
		/// Backing field for the Directory property, which creates it on first use; code in this
		/// class always reads it through that property so it is never seen as null.
		/// </summary>
		private DomainXmlSerializerDirectory directory;
		#endregion

		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of <see cref="TagParseLanguageSerializationHelperBase"/>.
		/// </summary>
		protected TagParseLanguageSerializationHelperBase()
		{
		}
		#endregion

		#region Load methods
		/// <summary>
		/// Loads a TagParseLanguage model from the supplied file path.
		/// </summary>
		/// <param name="store">The <see cref="Store"/> used as the model container.</param>
		/// <param name="fileName">The file name from which to load the model.</param>
		/// <param name="schemaResolver">Maps namespace to schema location. Supply <see langword="null"/> if only the 
		/// default schema should be used. When loading a model, a schema should be specified only if the XML namespaces
		/// in the model file do not have schema locations specified by schemaLocation elements in the file. The serializer will
		/// use the appropriate schema based on the namespaces used in the file.
		/// </param>
		/// <param name="validationController">
		/// A validation controller that can be used to control which validation categories should be run on the model.
		/// If no controller is supplied, no validation is performed. Both a validation controller and a serialization result
		/// must be supplied for serialization validation to be performed. If both are supplied, validation failures
		/// occuring during load will be added to the serialization result and the serialization will fail.
		/// </param>
		/// <returns>The model root containing the new model, or <see langword="null"/> if the load was unsuccessful</returns>
		public virtual TagParse LoadModel(Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			// This check is needed because store.DefaultPartition on the next line would otherwise
			// throw a NullReferenceException instead of an argument error.
			if(store == null) throw new ArgumentNullException("store");
			// A fresh SerializationResult is created here, so this overload gives callers no way
			// to read errors; only the returned root, or null, shows the outcome.
			return LoadModel(new SerializationResult(), store.DefaultPartition, fileName, schemaResolver, validationController);
		}
		/// <summary>
		/// Loads a TagParseLanguage model from the supplied file path using the user-provided <see cref="SerializationResult"/>.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="store">The <see cref="Store"/> used as the model container.</param>
		/// <param name="fileName">The file name from which to load the model.</param>
		/// <param name="schemaResolver">Maps namespace to schema location. Supply <see langword="null"/> if only the 
		/// default schema should be used. When loading a model, a schema should be specified only if the XML namespaces
		/// in the model file do not have schema locations specified by schemaLocation elements in the file. The serializer will
		/// use the appropriate schema based on the namespaces used in the file.
		/// </param>
		/// <param name="validationController">
		/// A validation controller that can be used to control which validation categories should be run on the model.
		/// If no controller is supplied, no validation is performed. Both a validation controller and a serialization result
		/// must be supplied for serialization validation to be performed. If both are supplied, validation failures
		/// occuring during load will be added to the serialization result and the serialization will fail.
		/// </param>
		/// <returns>The model root containing the new model, or <see langword="null"/> if the load was unsuccessful</returns>
		public virtual TagParse LoadModel(SerializationResult serializationResult, Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			// The store is checked here only because its DefaultPartition is read below; the full
			// overload checks the remaining arguments.
			if(store == null) throw new ArgumentNullException("store");
			// The same path as above, but the caller's SerializationResult collects the messages
			// and can be inspected afterwards for Failed.
			return LoadModel(serializationResult, store.DefaultPartition, fileName, schemaResolver, validationController);
		}
		/// <summary>
		/// Loads a TagParseLanguage model from the supplied file path using the user-provided <see cref="SerializationResult"/>.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="partition">The <see cref="Partition"/> used to load the model and its shapes.</param>
		/// <param name="fileName">The file name from which to load the model.</param>
		/// <param name="schemaResolver">Maps namespace to schema location. Supply <see langword="null"/> if only the 
		/// default schema should be used. When loading a model, a schema should be specified only if the XML namespaces
		/// in the model file do not have schema locations specified by schemaLocation elements in the file. The serializer will
		/// use the appropriate schema based on the namespaces used in the file.
		/// </param>
		/// <param name="validationController">
		/// A validation controller that can be used to control which validation categories should be run on the model.
		/// If no controller is supplied, no validation is performed. Both a validation controller and a serialization result
		/// must be supplied for serialization validation to be performed. If both are supplied, validation failures
		/// occuring during load will be added to the serialization result and the serialization will fail.
		/// </param>
		/// <returns>The model root containing the new model, or <see langword="null"/> if the load was unsuccessful</returns>
		public virtual TagParse LoadModel(
			SerializationResult serializationResult,
			Partition partition,
			string fileName,
			ISchemaResolver schemaResolver,
			ValidationController validationController)
		{
			// Every argument is checked before any file is touched, so a bad call fails without
			// opening a stream or starting a transaction.
			if(serializationResult == null) throw new ArgumentNullException("serializationResult");
			if(partition == null) throw new ArgumentNullException("partition");
			// An empty file name is reported the same way as a null one, as an
			// ArgumentNullException.
			if(string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
			// The caller must already hold an open transaction on the store; the load transaction
			// opened below is nested inside it, so the caller decides whether the loaded elements
			// are finally kept.
			if(!partition.Store.TransactionActive)
			{
				throw new InvalidOperationException(TagParseLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}
			// Stays null if no serializer is found or if reading fails; in both cases null is what
			// the method returns.
			TagParse modelRoot = null;
			DomainClassXmlSerializer serializer;

			#region Load the model if serializer available
			// The serializer is looked up by the fixed TagParse class id, so it can recognize a
			// TagParse root element; the element's actual class may differ and is handled below.
			serializer = Directory.GetSerializer(TagParse.DomainClassId);
			Debug.Assert(serializer != null, "Cannot find serializer for TagParse!");

			// When the assert is compiled out and no serializer exists, the method skips the whole
			// load and returns null without opening the file.
			if(serializer != null)
			{
				// File.OpenRead throws for a missing file, so unlike the diagram path there is no
				// fallback to a new model when the model file is absent.
				using(FileStream fs = File.OpenRead(fileName))
				{
					// The true argument opens the transaction as a serializing one; it is
					// committed below only if it is still active.
					using(Transaction loadFromFileTransaction = partition.Store.TransactionManager.BeginTransaction("Load Model from " + fileName, true))
					{
						// fs.Name is the full path of the opened file, so messages added through
						// this context name the real file.
						SerializationContext serializationContext = new SerializationContext(Directory, fs.Name, serializationResult);
						// This must run before the reader starts, because references stored as
						// monikers in the file are resolved through the store's resolvers, which
						// must report into this context and result.
						SetupMonikerResolver(serializationContext, partition.Store);

						// tiny files are not proper XML and would throw exceptions in the XML reader. Ignore them.
						if(fs.Length > 5)
						{
							// Default reader settings are used, so no schema validation happens
							// while reading; the schemaResolver argument is handed to the root
							// serializer instead.
							XmlReaderSettings settings = new XmlReaderSettings();
							// Only XmlException is caught and turned into an error message; other
							// exceptions, such as I/O errors, still reach the caller.
							try
							{
								using(XmlReader reader = XmlReader.Create(fs, settings))
								{
									// Skips the XML declaration, whitespace and comments, so the
									// reader stands on the root element that TryCreateInstance
									// inspects.
									reader.MoveToContent();
									// The "as" cast yields null when the created instance is not a
									// TagParse, which leads to the empty-model fallback further
									// down.
									modelRoot = serializer.TryCreateInstance(serializationContext, reader, partition) as TagParse;
									// The contents are read only when a root exists and no error
									// has been recorded yet, so a failed root is never
									// half-filled.
									if(modelRoot != null && !serializationResult.Failed)
									{
									// A second lookup by the instance's own class id picks the
									// serializer of the exact class created, which may be a
									// subclass of TagParse with extra properties to read.
									DomainClassXmlSerializer rootSerializer = Directory.GetSerializer(modelRoot.GetDomainClass().Id);
									Debug.Assert(rootSerializer != null, "Cannot find serializer for " + modelRoot.GetDomainClass().Name + "!");
									// ReadRootElement reads the attributes and children of the
									// root element; the schemaResolver passed here is the
									// caller's, and it may be null.
									rootSerializer.ReadRootElement(serializationContext, modelRoot, reader, schemaResolver);
									}
								}
							}
							catch(XmlException ex)
							{
								// The XML error becomes an Error message in the result, which
								// marks it Failed, so the empty-model fallback below is skipped
								// and null is returned.
								SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex);
								modelRoot = null;
							}
						}

						// Create an empty element if we failed to deserialize it.
						if(modelRoot == null && !serializationResult.Failed)
						{
							// Example: a 3-byte file skips parsing, modelRoot is still null and
							// nothing failed, so an empty TagParse is created inside the load
							// transaction and returned.
							modelRoot = CreateModelHelper(partition);
						}

						// Nothing in this method rolls the transaction back, but the IsActive
						// check keeps the commit from throwing if it has already ended.
						if(loadFromFileTransaction.IsActive) loadFromFileTransaction.Commit();
					}
					
					// Validate the loaded model.
					if(!serializationResult.Failed && validationController != null)
					{
						// The observer is attached only for the duration of this using block, so
						// only the messages of this Load validation are copied into
						// serializationResult.
						using(new SerializationValidationObserver(serializationResult, validationController))
						{
							// The whole partition is validated, not just the new root, so other
							// elements already in the partition can also add messages to this
							// load.
							validationController.Validate(partition, ValidationCategories.Load);
						}
					}
				}
			}
			#endregion

			// The root is returned even when validation has just added errors, so callers must
			// check serializationResult.Failed rather than only test for null.
			return modelRoot;
		}
		#endregion

		#region Save methods
		/// <summary>
		/// Saves the serialized <paramref name="modelRoot"/> to the <paramref name="fileName"/> in UTF8 encoding.
		/// Optional properties will not be saved when they have a default value.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="modelRoot">The model root to be serialized.</param>
		/// <param name="fileName">The file name for the model.</param>
		public virtual void SaveModel(SerializationResult serializationResult, TagParse modelRoot, string fileName)
		{
			// Defaults are UTF-8 and false, so optional properties that hold their default value
			// are left out of the file.
			SaveModel(serializationResult, modelRoot, fileName, Encoding.UTF8, false);
		}
		/// <summary>
		/// Saves the serialized <paramref name="modelRoot"/> to the <paramref name="fileName"/> in UTF8 encoding.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="modelRoot">The model root to be serialized.</param>
		/// <param name="fileName">The file name for the model.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">If false, optional properties will not be saved when they
		/// have a default value.</param>
		public virtual void SaveModel(SerializationResult serializationResult, TagParse modelRoot, string fileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			// Only the encoding is defaulted here; the caller decides whether default-valued
			// optional properties are written.
			SaveModel(serializationResult, modelRoot, fileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}
		/// <summary>
		/// Saves the serialized <paramref name="modelRoot"/> to the <paramref name="fileName"/>.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="modelRoot">The model root to be serialized.</param>
		/// <param name="fileName">The file name for the model.</param>
		/// <param name="encoding">The <see cref="System.Text.Encoding"/> to use.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">If false, optional properties will not be saved when they
		/// have a default value.</param>
		public virtual void SaveModel(SerializationResult serializationResult, TagParse modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// modelRoot is checked here because InternalSaveModel only asserts it, and in a
			// release build a null root would fail inside GetDomainClass.
			if(serializationResult == null) throw new ArgumentNullException("serializationResult");
			if(modelRoot == null) throw new ArgumentNullException("modelRoot");
			if(string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
			// An already failed result makes the save a silent no-op, so errors from earlier steps
			// are never followed by a write to disk.
			if(serializationResult.Failed)
				return;

			// Save the model to a memory stream
			using(MemoryStream memoryStream = InternalSaveModel(serializationResult, modelRoot, fileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				// Save the physical file to disk
				if (!serializationResult.Failed && memoryStream != null)
				{
					// FileMode.Create truncates an existing file; it is reached only after
					// serialization has succeeded, so a failed save leaves the old file untouched.
					using(FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
					{
						// The bytes were already encoded by the StreamWriter in InternalSaveModel;
						// BinaryWriter.Write(byte[]) copies them as they are, and its encoding
						// argument plays no part here.
						using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
						{
							// InternalSaveModel's StreamWriter has closed the memory stream, and
							// ToArray still returns the bytes written because MemoryStream
							// supports it after closing.
							writer.Write(memoryStream.ToArray());
						}
					}
				}
			}
		}
		/// <summary>
		/// Internal save implementation.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance in which to collect errors</param>
		/// <param name="modelRoot">The model root to be serialized</param>
		/// <param name="fileName">The name of the file to be written (used for error messages). May be <see langword="null"/>.</param>
		/// <param name="encoding">The <see cref="System.Text.Encoding"/> to use.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">If false, optional properties will not be saved when they
		/// have a default value.</param>
		/// <returns>A <see cref="MemoryStream"/> containing the serialized Xml.</returns>
		private MemoryStream InternalSaveModel(
			SerializationResult serializationResult,
			TagParse modelRoot,
			string fileName,
			Encoding encoding,
			bool writeOptionalPropertiesWithDefaultValue)
		{
			// Callers have already checked these conditions, so here they are asserts only;
			// breaking them in a release build gives a NullReferenceException instead.
			Debug.Assert(serializationResult != null);
			Debug.Assert(modelRoot != null);
			Debug.Assert(!serializationResult.Failed);

			// The caller owns the returned stream and must dispose it; if no serializer is found
			// it comes back empty, never null.
			MemoryStream memoryStream = new MemoryStream();

			// The serializer is chosen by the root's own class id, so a subclass of TagParse is
			// written with its own serializer.
			DomainClassXmlSerializer serializer = Directory.GetSerializer(modelRoot.GetDomainClass().Id);
			Debug.Assert(serializer != null, "Cannot find serializer for " + modelRoot.GetDomainClass().Name + "!");

			if (serializer != null)
			{
				// fileName is only used to label messages; nothing is opened here, and
				// GetSerializedModelString passes an empty string.
				SerializationContext serializationContext = new SerializationContext(Directory, fileName, serializationResult);
				// This context flag is what the writeOptionalPropertiesWithDefaultValue argument
				// controls; the serializers consult it for each optional property.
				serializationContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;

				XmlWriterSettings settings = new XmlWriterSettings();
				// Indented output keeps the saved files readable and makes line-by-line diffs of
				// them meaningful.
				settings.Indent = true;
				// Because the XmlWriter writes into a TextWriter, the encoding named in its XML
				// declaration follows the StreamWriter's encoding, which is the same one.
				settings.Encoding = encoding;
				// StreamWriter writes the encoding's preamble, for example the UTF-8 byte-order
				// mark, at the start of the stream, and closes memoryStream when it is disposed.
				using (StreamWriter streamWriter = new StreamWriter(memoryStream, encoding))
				{
					// The XmlWriter must be disposed before the StreamWriter so that its buffered
					// output is flushed into the stream before that stream closes.
					using (XmlWriter xmlWriter = XmlWriter.Create(streamWriter, settings))
					{
			// The whole model below the root is written through the directory's serializers, and
			// problems are recorded in serializationResult, not thrown.
			serializer.WriteRootElement(serializationContext, modelRoot, xmlWriter);
					}
				}
			}
			// The position is left at the end; callers read the content through ToArray or
			// GetBuffer, which do not depend on the position.
			return memoryStream;
		}
		/// <summary>
		/// Internal save implementation for diagram.
		/// </summary>
		/// <param name="serializationResult">A <see cref="SerializationResult"/> instance in which to collect errors</param>
		/// <param name="diagram">The diagram to be serialized</param>
		/// <param name="diagramFileName">The name of the diagram file to be written (used for error messages). May be <see langword="null"/>.</param>
		/// <param name="encoding">The <see cref="System.Text.Encoding"/> to use.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">If false, optional properties will not be saved when they
		/// have a default value.</param>
		/// <returns>A <see cref="MemoryStream"/> containing the serialized Xml.</returns>
		private MemoryStream InternalSaveDiagram(
			SerializationResult serializationResult,
			TagParseLanguageDiagram diagram,
			string diagramFileName,
			Encoding encoding,
			bool writeOptionalPropertiesWithDefaultValue)
		{
			// Mirrors InternalSaveModel step for step, but for the diagram, so any change to the
			// writer settings should be made in both methods.
			Debug.Assert(serializationResult != null);
			Debug.Assert(diagram != null);
			Debug.Assert(!serializationResult.Failed);

			// Owned by the caller; it is empty, not null, when no serializer matches the diagram's
			// class.
			MemoryStream memoryStream = new MemoryStream();

			// The serializer is chosen by the diagram's own class id, so a subclass of the diagram
			// is written with its own serializer.
			DomainClassXmlSerializer serializer = Directory.GetSerializer(diagram.GetDomainClass().Id);
			Debug.Assert(serializer != null, "Cannot find serializer for " + diagram.GetDomainClass().Name + "!");
		
			if (serializer != null)
			{
				// diagramFileName only labels messages in the result; the file itself is written
				// by the caller.
				SerializationContext serializationContext = new SerializationContext(Directory, diagramFileName, serializationResult);
				serializationContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;

				XmlWriterSettings settings = new XmlWriterSettings();
				// The same settings as the model output, so both files share indentation and
				// encoding.
				settings.Indent = true;
				settings.Encoding = encoding;
				// Disposing this writer closes memoryStream; callers still read it through
				// ToArray.
				using (StreamWriter streamWriter = new StreamWriter(memoryStream, encoding))
				{
					using (XmlWriter xmlWriter = XmlWriter.Create(streamWriter, settings))
					{
			// Shapes and connectors are written under the diagram root; problems are recorded in
			// serializationResult.
			serializer.WriteRootElement(serializationContext, diagram, xmlWriter);
					}
				}
			}
			// The caller writes this buffer to disk only if serializationResult has not failed.
			return memoryStream;
		}
		#endregion

		/// <summary>
		/// Helper method which creates a new TagParse element for use during LoadModel
		/// when the content of the file could not be parsed into an element.
		/// </summary>
		/// <param name="modelPartition">The <see cref="Partition"/> in which to create the model element.</param>
		/// <returns>A new TagParse model element instance</returns>
		/// <remarks>This factory method can be overridden to provide alternative object creation behavior for TagParse elements.</remarks>
		protected internal virtual TagParse CreateModelHelper(Partition modelPartition)
		{
			// An empty PropertyAssignment array leaves every property of the new root at its
			// default value; the element is created in the given partition inside the caller's
			// load transaction.
			return new TagParse(modelPartition, new PropertyAssignment[] {});
		}

		#region LoadModelAndDiagram methods
		/// <summary>
		/// Loads a TagParseLanguage model and a corresponding diagram from the specified file paths, and creates a new diagram if the diagram file doesn't exist.
		/// Assumes that both the model and diagram exist in the same default <see cref="Partition"/> of the store.
		/// </summary>
		/// <param name="store">The <see cref="Store"/> used as the model container.</param>
		/// <param name="modelFileName">The file name from which to load the model.</param>
		/// <param name="diagramFileName">The diagram file name from which to load the diagram.</param>
		/// <param name="schemaResolver">Maps namespace to schema location. Supply <see langword="null"/> if only the 
		/// default schema should be used. When loading a model, a schema should be specified only if the XML namespaces
		/// in the model file do not have schema locations specified by schemaLocation elements in the file. The serializer will
		/// use the appropriate schema based on the namespaces used in the file.
		/// </param>
		/// <param name="validationController">
		/// A validation controller that can be used to control which validation categories should be run on the model.
		/// If no controller is supplied, no validation is performed. Both a validation controller and a serialization result
		/// must be supplied for serialization validation to be performed. If both are supplied, validation failures
		/// occuring during load will be added to the serialization result and the serialization will fail.
		/// </param>
		/// <returns>The model root containing the new model if successful, otherwise <see langword="null"/></returns>
		public virtual TagParse LoadModelAndDiagram(Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			// A fresh result is created, so this overload offers no messages; only the returned
			// root, or null, shows the outcome.
			return LoadModelAndDiagram(new SerializationResult(), store, modelFileName, diagramFileName, schemaResolver, validationController);
		}
		/// <summary>
		/// Loads a TagParseLanguage model and a corresponding diagram from the specified file paths using the user-provided <see cref="SerializationResult"/>, and creates a new diagram if the diagram file doesn't exist.
		/// Assumes that both the model and diagram exist in the same default <see cref="Partition"/> of the store.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="store">The <see cref="Store"/> used as the model container.</param>
		/// <param name="modelFileName">The file name from which to load the model.</param>
		/// <param name="diagramFileName">The diagram file name from which to load the diagram.</param>
		/// <param name="schemaResolver">Maps namespace to schema location. Supply <see langword="null"/> if only the 
		/// default schema should be used. When loading a model, a schema should be specified only if the XML namespaces
		/// in the model file do not have schema locations specified by schemaLocation elements in the file. The serializer will
		/// use the appropriate schema based on the namespaces used in the file.
		/// </param>
		/// <param name="validationController">
		/// A validation controller that can be used to control which validation categories should be run on the model.
		/// If no controller is supplied, no validation is performed. Both a validation controller and a serialization result
		/// must be supplied for serialization validation to be performed. If both are supplied, validation failures
		/// occuring during load will be added to the serialization result and the serialization will fail.
		/// </param>
		/// <returns>The model root containing the new model if successful, otherwise <see langword="null"/></returns>
		public virtual TagParse LoadModelAndDiagram(SerializationResult serializationResult, Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			// Needed because store.DefaultPartition is read next; the same partition is used for
			// both model and diagram.
			if(store == null) throw new ArgumentNullException("store");
			// Model and diagram both go into the default partition, which matters because the
			// diagram's links to model elements are resolved within the store.
			return LoadModelAndDiagram(serializationResult, store.DefaultPartition, modelFileName, store.DefaultPartition, diagramFileName, schemaResolver, validationController);
		}
		/// <summary>
		/// Loads a TagParseLanguage model and a corresponding diagram from the specified file paths using the user-provided <see cref="SerializationResult"/>, and creates a new diagram if the diagram file doesn't exist.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="modelPartition">The <see cref="Partition"/> used to load the model and its shapes.</param>
		/// <param name="modelFileName">The file name from which to load the model.</param>
		/// <param name="diagramPartition">The <see cref="Partition"/> used to load the diagram.</param>
		/// <param name="diagramFileName">The diagram file name from which to load the diagram.</param>
		/// <param name="schemaResolver">Maps namespace to schema location. Supply <see langword="null"/> if only the 
		/// default schema should be used. When loading a model, a schema should be specified only if the XML namespaces
		/// in the model file do not have schema locations specified by schemaLocation elements in the file. The serializer will
		/// use the appropriate schema based on the namespaces used in the file.
		/// </param>
		/// <param name="validationController">
		/// A validation controller that can be used to control which validation categories should be run on the model.
		/// If no controller is supplied, no validation is performed. Both a validation controller and a serialization result
		/// must be supplied for serialization validation to be performed. If both are supplied, validation failures
		/// occuring during load will be added to the serialization result and the serialization will fail.
		/// </param>
		/// <returns>The model root containing the new model if successful, otherwise <see langword="null"/></returns>
		public virtual TagParse LoadModelAndDiagram(
			SerializationResult serializationResult,
			Partition modelPartition,
			string modelFileName,
			Partition diagramPartition,
			string diagramFileName,
			ISchemaResolver schemaResolver,
			ValidationController validationController)
		{
			// modelFileName is not checked here; LoadModel checks it, and that call happens before
			// any diagram work.
			if(serializationResult == null) throw new ArgumentNullException("serializationResult");
			if(modelPartition == null) throw new ArgumentNullException("modelPartition");
			if(diagramPartition == null) throw new ArgumentNullException("diagramPartition");
			if(string.IsNullOrEmpty(diagramFileName)) throw new ArgumentNullException("diagramFileName");
			// The diagram partition may belong to another store than the model partition, so its
			// transaction is checked separately; the model's store is checked inside LoadModel.
			if(!diagramPartition.Store.TransactionActive)
			{
				throw new InvalidOperationException(TagParseLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}
			// The model must be loaded first because the diagram is attached to modelRoot and its
			// shapes refer to model elements by moniker.
			TagParse modelRoot = LoadModel(serializationResult, modelPartition, modelFileName, schemaResolver, validationController);
			// On model failure no diagram is created or read, and the root, which may be null, is
			// returned so the caller can see the result.
			if(serializationResult.Failed) return modelRoot;
			TagParseLanguageDiagram diagram = null;

			#region Create diagram if the diagram file doesn't exist or Load Diagram from file if you have serializer available
			// Looked up by the fixed diagram class id; the class of the instance actually read is
			// handled below.
			DomainClassXmlSerializer serializer = Directory.GetSerializer(TagParseLanguageDiagram.DomainClassId);
			Debug.Assert(serializer != null, "Cannot find serializer for TagParseLanguageDiagram");

			// Without a serializer no diagram is created at all, and only the model root is
			// returned.
			if(serializer != null)
			{
				// Doesn't exist, create a new diagram and fixup.
				if(!File.Exists(diagramFileName))
				{
					// A missing diagram file is normal for a new model; the fresh diagram is
					// created inside the caller's transaction and skips the Load validation below.
					diagram = CreateDiagramHelper(diagramPartition, modelRoot);
				}
				else
				{
					// The file is opened before the transaction starts, so an I/O error leaves no
					// transaction open.
					using(FileStream fs = File.OpenRead(diagramFileName))
					{
						// Messages name the full path of the diagram file, and they go into the
						// same result as the model's messages.
						SerializationContext serializationContext = new SerializationContext(Directory, fs.Name, serializationResult);
						// Resolvers are pointed at this new context, so monikers in the diagram
						// that refer to model elements report into the current result.
						SetupMonikerResolver(serializationContext, diagramPartition.Store);
						// The true argument makes this a serializing transaction, kept separate so
						// a failed diagram read can be rolled back without losing the loaded
						// model.
						using(Transaction loadFromFileTransaction = diagramPartition.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
						{
							// tiny files are not proper XML and would throw exceptions in the XML reader. Ignore them.
							if(fs.Length > 5)
							{
								// Default settings, as for the model; schemaResolver goes to the
								// root serializer below.
								XmlReaderSettings settings = new XmlReaderSettings();
								// Only XML syntax errors are caught; other exceptions leave the
								// using blocks, which dispose the transaction without committing
								// it.
								try
								{
									using(XmlReader reader = XmlReader.Create(fs, settings))
									{
										// Moves past the declaration and comments to the root
										// element that TryCreateInstance checks.
										reader.MoveToContent();
										// The cast yields null if the created element is not a
										// diagram of this class, which leads to a new diagram
										// being created below.
										diagram = serializer.TryCreateInstance(serializationContext, reader, diagramPartition) as TagParseLanguageDiagram;
										if(diagram != null)
										{
										// Picks the serializer of the diagram's exact class, so a
										// subclass reads its own extra data.
										DomainClassXmlSerializer diagramSerializer = Directory.GetSerializer(diagram.GetDomainClass().Id);
										Debug.Assert(diagramSerializer != null, "Cannot find serializer for " + diagram.GetDomainClass().Name + "!");
											diagramSerializer.ReadRootElement(serializationContext, diagram, reader, schemaResolver);
										}
									}
								}
								catch(XmlException ex)
								{
									// The XML error marks the result failed, which triggers the
									// rollback right after.
									SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, ex);
								}
								// Any failure, from the XML reader or from the serializers,
								// discards what was read: the transaction is rolled back and
								// diagram becomes null.
								if(serializationResult.Failed)
								{
									diagram = null;
									// After rollback IsActive is false, so the commit below is
									// skipped and the partially read shapes are removed from the
									// store.
									loadFromFileTransaction.Rollback();
								}
							}

							// Example: a 4-byte file skips parsing, diagram is null and nothing
							// failed, so an empty diagram is created inside this transaction.
							if(diagram == null && !serializationResult.Failed)
							{
								diagram = CreateDiagramHelper(diagramPartition, modelRoot);
							}
							
							// The IsActive check is what keeps the commit from throwing after the
							// rollback above.
							if(loadFromFileTransaction.IsActive) loadFromFileTransaction.Commit();
						}
						// Validate the loaded diagram. Note that the new diagram doesn't need validation
						if(!serializationResult.Failed && validationController != null)
						{
							// The observer copies Load validation messages into the result only
							// while this block runs; a new diagram from the missing-file branch
							// never gets here.
							using(new SerializationValidationObserver(serializationResult, validationController))
							{
								// The whole diagram partition is validated; an error here marks
								// the result failed even though the diagram is already committed.
								validationController.Validate(diagramPartition, ValidationCategories.Load);
							}
						}
					}
				}

				// Example: diagram read and committed, then validation fails; diagram is not null
				// and the result has failed, so the else branch runs with false.
				if(diagram != null)
				{
					if(!serializationResult.Failed)
					{
						// Setting ModelElement binds the diagram to the loaded root; this happens
						// in the caller's transaction, after the load transaction has been
						// committed.
						diagram.ModelElement = modelRoot;
						// PostDeserialization is called with true only after the model element is
						// set, so the diagram's follow-up work can use the model root.
						diagram.PostDeserialization(true);
						// Orphan checks run only on a successful load, after the diagram is bound,
						// so a shape counts as orphaned only against the final model.
						CheckForOrphanedShapes(diagram, serializationResult);
					}
					else
					{
						// The failed path still calls PostDeserialization, with false, and skips
						// binding the model and checking for orphans.
						diagram.PostDeserialization(false);
					}
				}
			}
			#endregion

			// The model root is returned, not the diagram; callers find the diagram in the diagram
			// partition.
			return modelRoot;
		}
		/// <summary>
		/// Helper method which creates a new TagParseLanguageDiagram diagram for use during LoadDiagram
		/// when the provided diagram could not be loaded from a file.
		/// </summary>
		/// <param name="diagramPartition">The <see cref="Partition"/> in which to create the diagram.</param>
		/// <param name="modelRoot">The corresponding model element.</param>
		/// <returns>A new TagParseLanguageDiagram instance.</returns>
		/// <remarks>This factory method can be overridden to provide alternative object creation behavior for diagrams.</remarks>
		protected internal virtual TagParseLanguageDiagram CreateDiagramHelper(Partition diagramPartition, ModelElement modelRoot)
		{
			// The new diagram starts with all properties at their defaults and no shapes; binding
			// it to the model happens in LoadModelAndDiagram.
			return new TagParseLanguageDiagram(diagramPartition, new PropertyAssignment[] {});
		}
		#endregion

		#region SaveModelAndDiagram methods
		/// <summary>
		/// Saves the serialized <paramref name="modelRoot"/> to the <paramref name="modelFileName"/> and the <paramref name="diagram"/> to <paramref name="diagramFileName"/> in UTF8 encoding.
		/// Optional properties will not be saved when they have a default value.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="modelRoot">The <see cref="TagParse"/> root to save.</param>
		/// <param name="modelFileName">The file name for the model.</param>
		/// <param name="diagram">The <see cref="TagParseLanguageDiagram"/> to save.</param>
		/// <param name="diagramFileName">The file name for the diagram.</param>
		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, TagParse modelRoot, string modelFileName, TagParseLanguageDiagram diagram, string diagramFileName)
		{
			// UTF-8 and false are the defaults, so default-valued optional properties are left out
			// of both files.
			SaveModelAndDiagram(serializationResult, modelRoot, modelFileName, diagram, diagramFileName, Encoding.UTF8, false);
		}
		/// <summary>
		/// Saves the serialized <paramref name="modelRoot"/> to the <paramref name="modelFileName"/> and the <paramref name="diagram"/> to <paramref name="diagramFileName"/> in UTF8 encoding.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="modelRoot">The <see cref="TagParse"/> root to save.</param>
		/// <param name="modelFileName">The file name for the model.</param>
		/// <param name="diagram">The <see cref="TagParseLanguageDiagram"/> to save.</param>
		/// <param name="diagramFileName">The file name for the diagram.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">If false, optional properties will not be saved when they
		/// have a default value.</param>
		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, TagParse modelRoot, string modelFileName, TagParseLanguageDiagram diagram, string diagramFileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			// Only the encoding is defaulted; the flag applies to both the model and the diagram
			// file.
			SaveModelAndDiagram(serializationResult, modelRoot, modelFileName, diagram, diagramFileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}
		/// <summary>
		/// Saves the serialized <paramref name="modelRoot"/> to the <paramref name="modelFileName"/> and the <paramref name="diagram"/> to <paramref name="diagramFileName"/>.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="modelRoot">The <see cref="TagParse"/> root to save.</param>
		/// <param name="modelFileName">The file name for the model.</param>
		/// <param name="diagram">The <see cref="TagParseLanguageDiagram"/> to save.</param>
		/// <param name="diagramFileName">The file name for the diagram.</param>
		/// <param name="encoding">The <see cref="System.Text.Encoding"/> to use.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">If false, optional properties will not be saved when they
		/// have a default value.</param>
		public virtual void SaveModelAndDiagram(
			SerializationResult serializationResult,
			TagParse modelRoot, 
			string modelFileName,
			TagParseLanguageDiagram diagram,
			string diagramFileName,
			Encoding encoding,
			bool writeOptionalPropertiesWithDefaultValue)
		{
			// modelRoot is not checked here; InternalSaveModel only asserts it, so a null root
			// fails there in a release build.
			if(serializationResult == null) throw new ArgumentNullException("serializationResult");
			if(string.IsNullOrEmpty(modelFileName)) throw new ArgumentNullException("modelFileName");
			if(diagram == null) throw new ArgumentNullException("diagram");
			if(string.IsNullOrEmpty(diagramFileName)) throw new ArgumentNullException("diagramFileName");
			// A result that has already failed stops the save before either file is touched.
			if(serializationResult.Failed)
				return;

			// Save the model to a memory stream
			using (MemoryStream modelMemoryStream = InternalSaveModel(serializationResult, modelRoot, modelFileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				// A model error ends the method before the diagram is serialized at all.
				if (serializationResult.Failed)
					return;

				// Save the diagram to a memory stream
				using (MemoryStream diagramMemoryStream = InternalSaveDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue))
				{
					// Files are written only when both serializations succeeded; the model file is
					// written before the diagram file.
					if (!serializationResult.Failed)
					{
						// Save the physical model file to disk
						if (modelMemoryStream != null)
						{
							// FileMode.Create truncates an existing model file; an I/O exception
							// here leaves the diagram file unwritten.
							using (FileStream fileStream = new FileStream(modelFileName, FileMode.Create, FileAccess.Write, FileShare.None))
							{
								using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
								{
									// The bytes already carry their encoding; BinaryWriter copies
									// them as they are.
									writer.Write(modelMemoryStream.ToArray());
								}
							}
						}

						// Save the physical diagram file to disk
						if (diagramMemoryStream != null)
						{
							// The diagram file is opened only after the model file has been
							// written and closed.
							using (FileStream fileStream = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
							{
								using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
								{
									// ToArray works even though InternalSaveDiagram's StreamWriter
									// has closed the stream.
									writer.Write(diagramMemoryStream.ToArray());
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Saves the serialized <paramref name="diagram"/> to the <paramref name="diagramFileName"/> in UTF8 encoding.
		/// Optional properties will not be saved when they have a default value.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="diagram">The <see cref="TagParseLanguageDiagram"/> to save.</param>
		/// <param name="diagramFileName">The file name for the diagram.</param>
		public virtual void SaveDiagram(SerializationResult serializationResult, TagParseLanguageDiagram diagram, string diagramFileName)
		{
			// UTF-8 and no default-valued optional properties; only the diagram file is written,
			// the model is left alone.
			SaveDiagram(serializationResult, diagram, diagramFileName, Encoding.UTF8, false);
		}
		/// <summary>
		/// Saves the serialized <paramref name="diagram"/> to the <paramref name="diagramFileName"/> in UTF8 encoding.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="diagram">The <see cref="TagParseLanguageDiagram"/> to save.</param>
		/// <param name="diagramFileName">The file name for the diagram.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">If false, optional properties will not be saved when they
		/// have a default value.</param>
		public virtual void SaveDiagram(SerializationResult serializationResult, TagParseLanguageDiagram diagram, string diagramFileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			// Only the encoding is defaulted here.
			SaveDiagram(serializationResult, diagram, diagramFileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}
		/// <summary>
		/// Saves the serialized <paramref name="diagram"/> to the <paramref name="diagramFileName"/>.
		/// </summary>
		/// <param name="serializationResult">The user-provided <see cref="SerializationResult"/> to use.</param>
		/// <param name="diagram">The <see cref="TagParseLanguageDiagram"/> to save.</param>
		/// <param name="diagramFileName">The file name for the diagram.</param>
		/// <param name="encoding">The <see cref="System.Text.Encoding"/> to use.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">If false, optional properties will not be saved when they
		/// have a default value.</param>
		public virtual void SaveDiagram(SerializationResult serializationResult, TagParseLanguageDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// These checks come first, so a bad call touches no file.
			if(serializationResult == null) throw new ArgumentNullException("serializationResult");
			if(diagram == null) throw new ArgumentNullException("diagram");
			if(string.IsNullOrEmpty(diagramFileName)) throw new ArgumentNullException("diagramFileName");
			// A result that has already failed turns the save into a no-op.
			if(serializationResult.Failed)
				return;

			// Save the diagram to a memory stream
			using (MemoryStream memoryStream = InternalSaveDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				// Save the physical file to disk
				if (!serializationResult.Failed)
				{
					// InternalSaveDiagram never returns null in this code, so this check only
					// guards against a subclass change.
					if (memoryStream != null)
					{
						// The file is created or truncated only after the diagram has been
						// serialized without error.
						using (FileStream fileStream = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
						{
							using (BinaryWriter writer = new BinaryWriter(fileStream, encoding))
							{
								// The content was already encoded in memory and is written as raw
								// bytes.
								writer.Write(memoryStream.ToArray());
							}
						}
					}
				}
			}
		}
		#endregion

		#region Serialization support methods
		/// <summary>
		/// Method to serialize a model as a string, for use as an attribute string, tag content,
		/// or clipboard format. This Xml will not have xml headers or namespace declarations.
		/// The serialized text fragment for the model will include the fragment root element.
		/// </summary>
		/// <param name="modelRoot">The serialization root of the model.</param>
		/// <param name="encoding">The <see cref="Encoding"/> to use.</param>
		/// <returns>The Xml fragment representing the serialized model contents.</returns>
		public virtual string GetSerializedModelString(TagParse modelRoot, Encoding encoding)
		{
			// A null root gives an empty string rather than an exception.
			string returnXml = string.Empty;
			if(modelRoot == null)
			{
				return returnXml;
			}
			// A private result is used, so serialization errors cannot be seen by the caller; they
			// only lead to an empty string.
			SerializationResult serializationResult = new SerializationResult();

			// An empty file name is passed because nothing is written to disk and the name only
			// labels messages.
			MemoryStream memoryStream = InternalSaveModel(serializationResult, modelRoot, string.Empty, encoding, false);
			try
			{
				if (!serializationResult.Failed && memoryStream != null)
				{
					// GetBuffer returns the whole internal array, which can be longer than the
					// data written; the unused tail decodes as '\0' characters.
					char[] xmlText = encoding.GetChars(memoryStream.GetBuffer());
					returnXml = new string(xmlText);

					// Everything before the first '<' is dropped, such as a byte-order mark the
					// StreamWriter wrote; for example with the mark at index 0, start is 1 and the
					// string begins at the first tag.
					int start = returnXml.IndexOf('<');
					if (start > 0)
					{
						returnXml = returnXml.Substring(start);
					}
					// Removes the '\0' characters decoded from the unused part of the buffer.
					returnXml = returnXml.TrimEnd(new char[] { '\0' });
				}
			}
			finally
			{
				// Disposed in finally, so the buffer is released even if decoding throws.
				if (memoryStream != null)
					memoryStream.Dispose();
			}
			return returnXml;
		}
		#endregion

		#region Convenience Methods

		#region Serialization directory helper properties
		/// <summary>
		/// Direct access to the model serialization directory for this domain model.
		/// </summary>
		/// <remarks>Most client code should generally not need to depend upon the model serialization directory. 
		/// However, the model serialization directory can be queried for all behaviors and serializers present in this domain model,
		/// which may be useful for understanding the contents of a serialization directory, and may also be useful
		/// for tools that want more direct control over the serialization process.</remarks>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected virtual DomainXmlSerializerDirectory Directory
		{
			// DebuggerStepThrough lets the debugger step over this getter.
			[DebuggerStepThrough]
			get
			{
				// Built on first access and then reused, so every load and save through this
				// helper shares the same directory and behaviors.
				if (directory == null)
				{
					directory = new DomainXmlSerializerDirectory();
					// The core design surface behavior supplies the serializers for diagrams and
					// shapes; the language behavior added next supplies those for TagParse and the
					// language's own diagram.
					directory.AddBehavior(CoreDesignSurfaceSerializationBehavior.Instance);
					directory.AddBehavior(TagParseLanguageSerializationBehavior.Instance);
				}
				return directory;
			}
		}
		#endregion

		#region Moniker resolver methods
		
		/// <summary>
		/// Returns moniker resolvers used by this serialization helper. 
		/// </summary>
		/// <param name="store">Store instance that moniker resolvers are bound to.</param>
		/// <returns>Dictionary of moniker resolvers (domain model id, resolver instance).</returns>
		/// <remarks>Override to provide custom moniker resolvers for serialization context.</remarks>
		protected internal virtual IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store)
		{
			// The assert catches a null store in debug builds; the throw below covers release
			// builds.
			Debug.Assert(store != null);
			if(store == null) throw new ArgumentNullException("store");
			// New resolver objects are built on every call and bound to this store and directory,
			// one for each domain model id; SetupMonikerResolver keeps only those the store does
			// not already have.
			return new Dictionary<Guid, IMonikerResolver>
			{
				{ CoreDesignSurfaceDomainModel.DomainModelId, new CoreDesignSurfaceSerializationBehaviorMonikerResolver(store, Directory) },
				{ TagParseLanguageDomainModel.DomainModelId, new TagParseLanguageSerializationBehaviorMonikerResolver(store, Directory) }
			};
			
		}
		/// <summary>
		/// Sets up moniker resolvers for serialization context.
		/// </summary>
		/// <param name="serializationContext">Serialization context instance.</param>
		/// <param name="store">Store instance that moniker resolvers are bound to.</param>
		/// <remarks>Configures the store with moniker resolvers, if necessary, and set the serialization context into all SimpleMonikerResolvers in the store.</remarks>
		protected virtual void SetupMonikerResolver(SerializationContext serializationContext, Store store)
		{
			// Both arguments are asserted for debug builds and checked again with exceptions for
			// release builds.
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(store != null);
			if(store == null) throw new ArgumentNullException("store");

			// Called before every read, because the context must change for each load while the
			// resolvers stay registered in the store.
			IDictionary<Guid, IMonikerResolver> allResolvers = GetMonikerResolvers(store);
			foreach(KeyValuePair<Guid, IMonikerResolver> mr in allResolvers)
			{
				// A resolver already registered under this domain model id is reused, so the first
				// registration in a store wins and the new instance is dropped.
				IMonikerResolver resolver = store.FindMonikerResolver(mr.Key);
				if (resolver == null)
				{
					resolver = mr.Value;
					// Registering with the store makes this resolver serve every later load in the
					// same store.
					store.AddMonikerResolver(mr.Key, resolver);
				}

				// Only SimpleMonikerResolver instances take a context; other resolvers keep
				// whatever they were built with.
				SimpleMonikerResolver simpleResolver = resolver as SimpleMonikerResolver;
				if(simpleResolver != null)
					simpleResolver.SerializationContext = serializationContext;
			}
		}
		#endregion

		/// <summary>
		/// Collects the orphaned shapes of a diagram and lets each of them report itself to the serialization result.
		/// </summary>
		/// <param name="diagram">Diagram whose shapes are checked.</param>
		/// <param name="serializationResult">The serialization result in use.</param>
		protected virtual void CheckForOrphanedShapes(Diagram diagram, SerializationResult serializationResult)
		{
			// Shapes are first collected into this list and reported only after IterateShapes has
			// finished.
			List<ShapeElement> orphanedShapes = new List<ShapeElement>();
			// The iterator tests each shape against this diagram and adds the orphans to the list.
			diagram.IterateShapes(new OrphanedShapeIterator(orphanedShapes, diagram));
			foreach(ShapeElement orphanedShape in orphanedShapes)
			{
				// Reporting stops at the first failure, so once one orphan has failed the result
				// the rest are not reported.
				if(serializationResult.Failed) break;
				// Each shape decides how to report itself and may add an error or warning to the
				// result.
				orphanedShape.OnOrphaned(serializationResult);
			}
		}

		/// <summary>
		/// Helper class that will temporarily hook validation messages to setup the result that used during serialization.
		/// </summary>
		private sealed class SerializationValidationObserver : ValidationMessageObserver, IDisposable
		{
			#region Member variables
			/// <summary>
			/// Cleared in Dispose, so messages that arrive after disposal are ignored.
			/// </summary>
			private SerializationResult serializationResult;
			/// <summary>
			/// Set to null after the observer is removed, so a second Dispose does nothing.
			/// </summary>
			private ValidationController validationController;
			#endregion //#region Member variables

			#region Constructors
			/// <summary>
			/// SerializationValidationObserver constructor which will create a validation observer to 
			/// copy validations occurring during load to the SerializationResult.
			/// </summary>
			/// <param name="serializationResult">The serialization result in use.</param>
			/// <param name="validationController">The ValidationController to observe.</param>
			internal SerializationValidationObserver(SerializationResult serializationResult, ValidationController validationController)
			{
				// Only asserted, because the only callers create it inside a check that the
				// controller is not null.
				Debug.Assert(serializationResult != null);
				Debug.Assert(validationController != null);

				this.serializationResult = serializationResult;
				this.validationController = validationController;
				
				// We hold the validation controller hostage until this object is disposed.
				this.validationController.AddObserver(this);
			}
			/// <summary>
			/// Destruct the observer if not already disposed.
			/// </summary>
			~SerializationValidationObserver()
			{
				// A finalizer run means Dispose was never called; the assert in Dispose(false)
				// reports it in debug builds.
				Dispose(false);
			}
			#endregion //#region Constructors

			#region Observer methods
			/// <summary>
			/// Called when a validation method failed during load, this method will turn the validation error
			/// into a serialization problem and cause the load to be unsuccessful.
			/// </summary>
			/// <param name="addedMessage">Validation message which failed.</param>
			protected override void OnValidationMessageAdded(ValidationMessage addedMessage)
			{
				// Messages are copied only while the result is still held; after Dispose it is
				// null and nothing is added.
				Debug.Assert(addedMessage != null);
				// Each message is turned into a serialization message; the doc comment above says
				// validation errors make the load unsuccessful.
				if((addedMessage != null) && (serializationResult != null))
				{
					// do the transformation
					SerializationUtilities.AddValidationMessage(serializationResult, addedMessage);
				}
				// The base call still runs, so the observer keeps its own default handling of the
				// message.
				base.OnValidationMessageAdded(addedMessage);
			}
			#endregion //#region Observer methods

			/// <summary>
			/// Dispose all the resources used.
			/// </summary>
			public void Dispose()
			{
				// Removes the observer from the controller, then stops the finalizer from running
				// later.
				Dispose(true);
				// Without this the finalizer would run and trip the assert in Dispose(false).
				GC.SuppressFinalize(this);
			}
			/// <summary>
			/// Dispose all the resources used.
			/// </summary>
			/// <param name="disposing"><see langword="true"/> if the calling Dispose, <see langword="false"/> if called from the Finalizer</param>
			private void Dispose(bool disposing)
			{
				// In debug builds this fires whenever the finalizer runs, because that only
				// happens when Dispose was skipped.
				Debug.Assert(disposing, "SerializationValidationObserver finalized without being disposed!");
				// The controller is touched only on an explicit Dispose, since other managed
				// objects must not be used from a finalizer.
				if (disposing && (validationController != null))
				{
					// Detaching here is what ends the copying of validation messages into the
					// result.
					validationController.RemoveObserver(this);
					validationController = null;
				}
				// Cleared in both paths, so any late callback finds no result and adds nothing.
				serializationResult = null;
			}
		}
		/// <summary>
		/// Iterator which returns a list of shapes which are orphaned.
		/// </summary>
		private class OrphanedShapeIterator : IShapeIterator
		{
			/// <summary>
			/// The list is owned by CheckForOrphanedShapes; this iterator only appends to it.
			/// </summary>
			private List<ShapeElement> orphanedShapes;
			/// <summary>
			/// The diagram is used to decide orphan status; the shape alone is not enough.
			/// </summary>
			private Diagram diagram;

			/// <summary>
			/// Constructs the iterator
			/// </summary>
			/// <param name="orphanedShapes">List to which to add all orphaned shapes.</param>
			/// <param name="diagram">Diagram used to look at the shape hierarchy.</param>
			internal OrphanedShapeIterator(List<ShapeElement> orphanedShapes, Diagram diagram)
			{
				// Only asserted, because the only caller passes a new list and a diagram it has
				// already used.
				Debug.Assert(orphanedShapes != null);
				Debug.Assert(diagram != null);
				this.orphanedShapes = orphanedShapes;
				this.diagram = diagram;
			}
			/// <summary>
			/// Check if the shape is an orphan.
			/// </summary>
			/// <param name="shape">Shape to check.</param>
			public void OnShape(ShapeElement shape)
			{
				// IterateShapes calls this once for each shape, and an orphaned shape is appended
				// in the order it is visited.
				if (diagram.IsOrphaned(shape)) orphanedShapes.Add(shape);
			}
		}
		#endregion
	}
	/// <summary>
	/// A class for loading and saving a TagParseLanguage model and diagram.
	/// </summary>
	public sealed class TagParseLanguageSerializationHelper : TagParseLanguageSerializationHelperBase
	{
		#region Singleton
		/// <summary>
		/// Created on the first read of Instance and then shared by all callers.
		/// </summary>
		private static TagParseLanguageSerializationHelper instance;
		/// <summary>
		/// The private constructor leaves Instance as the only way to get this helper, so all
		/// callers share one helper and its serializer directory.
		/// </summary>
		private TagParseLanguageSerializationHelper()
		{
		}
		/// <summary>
		/// Singleton access property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static TagParseLanguageSerializationHelper Instance { [DebuggerStepThrough] get { if (instance == null) instance = new TagParseLanguageSerializationHelper(); return instance; } }
		#endregion
	}
}
