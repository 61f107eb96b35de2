using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell.Interop;
using ErrorListItem = Microsoft.VisualStudio.Modeling.Shell.ModelingErrorListItem;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// The base class for the DocData defined for this
	/// domain specific language.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	internal abstract class TagParseLanguageDocDataBase : ModelingDocData
	{
		#region Fields
		private VsValidationController validationController;
		private ErrorListObserver errorListObserver;
		private SubordinateDocumentLockHolder diagramDocumentLockHolder;
		#endregion // Fields

		#region Constructor
		/// <summary>
		/// Document for the TagParseLanguage Diagram
		/// </summary>
		protected TagParseLanguageDocDataBase(IServiceProvider serviceProvider, Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}
		#endregion // Constructor

		#region Properties
		/// <summary>
		/// What changes to a file should block a file save
		/// </summary>
		protected override string FormatList
		{
			get
			{
				return TagParseLanguageDomainModel.SingletonResourceManager.GetString("FormatList");
			}
		}
		/// <summary>
		/// Gets the validation controller for this document, creating one if necessary.
		/// </summary>
		public VsValidationController ValidationController
		{
			get
			{
				if (validationController == null)
				{
					validationController = CreateValidationController();
					errorListObserver = new ErrorListObserver(base.ServiceProvider);
					validationController.AddObserver(errorListObserver);
				}
				return validationController;
			}
		}
		/// <summary>
		/// Creates the validation controller for this document. Override to
		/// change the controller functionality.
		/// </summary>
		/// <returns>A validation controller</returns>
		protected virtual VsValidationController CreateValidationController()
		{
			return new VsValidationController(base.ServiceProvider, typeof(TagParseLanguageExplorerToolWindow));
		}
		#endregion // Properties
		#region Overrides
		/// <summary>
		/// This is called by the environment when the document is disposed of.  All data should be cleaned up
		/// at this point.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (validationController != null)
				{
					validationController.ClearMessages();
					validationController.RemoveObserver(errorListObserver);
					validationController = null;
					if (errorListObserver != null)
					{
						errorListObserver.Dispose();
						errorListObserver = null;
					}
				}
				if (diagramDocumentLockHolder != null)
				{
					diagramDocumentLockHolder.Dispose();
					diagramDocumentLockHolder = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		/// <summary>
		/// The set of domain models the DocData should provide
		/// </summary>
		protected override IList<Type> GetDomainModels()
		{
			return new Type[] { typeof(CoreDesignSurfaceDomainModel), typeof(TagParseLanguageDomainModel) };
		}
		/// <summary>
		/// Load the model and diagram.
		/// </summary>
		protected override void Load(string fileName, bool isReload)
		{
			SerializationResult serializationResult = new SerializationResult();
			TagParse model = null;
			// Determine which schemas will be loaded
			ISchemaResolver schemaResolver = new ModelingSchemaResolver(ServiceProvider);
			// make sure the rules for the diagram relationships are enabled.
			TagParseLanguageDomainModel.EnableDiagramRules(Store);
			string diagramFileName = fileName + DiagramExtension;
			model = TagParseLanguageSerializationHelper.Instance.LoadModelAndDiagram(serializationResult, Store, fileName, diagramFileName, schemaResolver,null);
			SuspendErrorListRefresh();
			try
			{
				foreach (SerializationMessage serializationMessage in serializationResult)
				{
					AddErrorListItem(new SerializationErrorListItem(ServiceProvider, serializationMessage));
				}
			}
			finally
			{
				ResumeErrorListRefresh();
			}
			if (serializationResult.Failed)
			{
				throw new InvalidOperationException(TagParseLanguageDomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
			}
			// Use the loaded model as the root element.
			SetRootElement(model);

			if (Hierarchy != null && File.Exists(diagramFileName))
			{
				// If the project system is active, then lock the second file so it cannot be renamed or moved
				// out from underneath.
				if (diagramDocumentLockHolder == null)
				{
					uint id = SubordinateFileHelper.GetChildProjectItemId(Hierarchy, ItemId, DiagramExtension);
					if (id != VSConstants.VSITEMID_NIL)
					{
						diagramDocumentLockHolder = SubordinateFileHelper.LockSubordinateDocument(ServiceProvider, this, diagramFileName, id);
						if (diagramDocumentLockHolder == null)
						{
							throw new InvalidOperationException(
								string.Format(CultureInfo.CurrentCulture, TagParseLanguageDomainModel.SingletonResourceManager.GetString("CannotCloseExistingDiagramDocument"), diagramFileName));
						}
					}
				}
			}
		}
		/// <summary>
		/// After the main document has saved, we need to update the RDT to indicate that the diagram file hasn't changed.
		/// </summary>
		protected override void OnDocumentSaved(EventArgs e)
		{
			base.OnDocumentSaved(e);

			DocumentSavedEventArgs dse = e as DocumentSavedEventArgs;
			if (dse != null && ServiceProvider != null)
			{
				if (string.Compare(dse.OldFileName, dse.NewFileName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					IVsRunningDocumentTable rdt = (IVsRunningDocumentTable)ServiceProvider.GetService(typeof(IVsRunningDocumentTable));
					if (rdt != null && diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
					{
						ErrorHandler.ThrowOnFailure(rdt.NotifyOnAfterSave(((DocData)diagramDocumentLockHolder.SubordinateDocData).Cookie));
					}
				}
			}
		}
		/// <summary>
		/// Save the modeling document and diagram
		/// </summary>
		/// <param name="fileName">The file name to save.</param>
		protected override void Save(string fileName)
		{
			SerializationResult serializationResult = new SerializationResult();
			TagParse root = (TagParse)RootElement;
			// Make sure diagram file is not overwritten if project is active
			bool saveAs = 0 != string.Compare(fileName, base.FileName, StringComparison.OrdinalIgnoreCase);
			IList<PresentationElement> pels = PresentationViewsSubject.GetPresentation(this.RootElement);
			if ((pels.Count > 0) && (!saveAs || diagramDocumentLockHolder == null))
			{
				TagParseLanguageDiagram diagram = pels[0] as TagParseLanguageDiagram;
				if (diagram != null)
				{
					string diagramFileName = fileName + DiagramExtension;
					try
					{
						// Suspend file change notification for the diagram
						// so that we don't end up reloading it after the rename
						this.SuspendFileChangeNotification(diagramFileName);
						TagParseLanguageSerializationHelper.Instance.SaveModelAndDiagram(serializationResult, root, fileName, diagram, diagramFileName, this.Encoding, false);
					}
					finally
					{
						this.ResumeFileChangeNotification(diagramFileName);
					}
				}
			}
			else
			{
				TagParseLanguageSerializationHelper.Instance.SaveModel(serializationResult, root, fileName, this.Encoding, false);
			}
			SuspendErrorListRefresh();
			try
			{
				foreach (SerializationMessage serializationMessage in serializationResult)
				{
					AddErrorListItem(new SerializationErrorListItem(ServiceProvider, serializationMessage));
				}
			}
			finally
			{
				ResumeErrorListRefresh();
			}
			if (serializationResult.Failed)
			{
				throw new InvalidOperationException(TagParseLanguageDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
			}
		}
		/// <summary>
		/// Override for MarkDocumentChangedForBackup that propagates through to the subordinate document.
		/// </summary>
		public override void MarkDocumentChangedForBackup()
		{
			base.MarkDocumentChangedForBackup();
			if (diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
			{
				((DocData)diagramDocumentLockHolder.SubordinateDocData).MarkDocumentChangedForBackup();
			}
		}
		/// <summary>
		/// Custom subordinate save logic for saving the diagram file.
		/// </summary>
		protected override void SaveSubordinateFile(DocData subordinateDocument, String fileName)
		{
			SerializationResult serializationResult = new SerializationResult();
			IList<PresentationElement> pels = PresentationViewsSubject.GetPresentation(this.RootElement);
			if (pels.Count > 0)
			{
				TagParseLanguageDiagram diagram = pels[0] as TagParseLanguageDiagram;
				if (diagram != null)
				{
					try
					{
						// Suspend file change notification for the diagram
						// so that we don't end up reloading it after the rename
						this.SuspendFileChangeNotification(fileName);
						TagParseLanguageSerializationHelper.Instance.SaveDiagram(serializationResult, diagram, fileName, this.Encoding, false);
					}
					finally
					{
						this.ResumeFileChangeNotification(fileName);
					}
				}
			}
			SuspendErrorListRefresh();
			try
			{
				foreach (SerializationMessage serializationMessage in serializationResult)
				{
					AddErrorListItem(new SerializationErrorListItem(ServiceProvider, serializationMessage));
				}
			}
			finally
			{
				ResumeErrorListRefresh();
			}
			if (!serializationResult.Failed)
			{
				if (ServiceProvider != null)
				{
					IVsRunningDocumentTable rdt = (IVsRunningDocumentTable)ServiceProvider.GetService(typeof(IVsRunningDocumentTable));
					if (rdt != null && diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
					{
						ErrorHandler.ThrowOnFailure(rdt.NotifyOnAfterSave(((DocData)diagramDocumentLockHolder.SubordinateDocData).Cookie));
					}
				}
			}
			else
			{
				throw new InvalidOperationException(TagParseLanguageDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
			}
		}
		/// <summary>
		/// Get the file extension for the modeling diagram.
		/// </summary>
		protected virtual string DiagramExtension
		{
			get { return Constants.DefaultDiagramExtension; }
		}
		/// <summary>
		/// Return the model text
		/// </summary>
		protected override string SerializedModel
		{
			get
			{
				TagParse root = this.RootElement as TagParse;
				String serialized = string.Empty;
				if (root != null)
				{
					serialized = TagParseLanguageSerializationHelper.Instance.GetSerializedModelString(root, this.Encoding);
				}
				return serialized;
			}
		}
		#endregion
	}
	
	#region TagParseLanguageDocData class
	internal class TagParseLanguageDocData : TagParseLanguageDocDataBase
	{
		#region Constructor
		/// <summary>
		/// DocData constructor
		/// </summary>
		public TagParseLanguageDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}
		#endregion //Constructor
	}
	#endregion // TagParseLanguageDocData class
}
