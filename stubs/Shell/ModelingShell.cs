// Stand-in for Visual Studio's Modeling SDK shell (Microsoft.VisualStudio.Modeling.Shell): the modeling
// package, editor factory, document data (loaded and saved through Load/Save inside a transaction)
// and views, an error list the host can read, menu command sets, the model explorer tool window and
// its tree. Plain: no window is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	#region Package and editor
	public abstract class ModelingPackage : Package
	{
		private readonly Dictionary<Type, ToolWindow> toolWindows = new Dictionary<Type, ToolWindow>();

		/// <summary>True: the package runs in the designer, not as a build step.</summary>
		protected bool DesignTimeRunMode => true;

		/// <summary>The toolbox items the package has put on the toolbox.</summary>
		public IList<ModelingToolboxItem> ToolboxItems { get; private set; } = new List<ModelingToolboxItem>();

		protected virtual IList<ModelingToolboxItem> CreateToolboxItems() => new List<ModelingToolboxItem>();

		protected void SetupDynamicToolbox() => ToolboxItems = CreateToolboxItems();

		protected void AddToolWindow(Type toolWindowType) => toolWindows[toolWindowType] = null;

		public ToolWindow GetToolWindow(Type toolWindowType, bool create)
		{
			ToolWindow window;
			if (!toolWindows.TryGetValue(toolWindowType, out window))
				return null;
			if (window == null && create)
				toolWindows[toolWindowType] = window = (ToolWindow)Activator.CreateInstance(toolWindowType, this);
			return window;
		}
	}

	public abstract class ModelingEditorFactory : IVsEditorFactory
	{
		protected ModelingEditorFactory(IServiceProvider serviceProvider)
		{
			ServiceProvider = serviceProvider;
		}

		protected IServiceProvider ServiceProvider { get; }

		protected abstract ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId);
		protected abstract ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption);

		public int CreateEditorInstance(string fileName, IVsHierarchy hierarchy, uint itemId, out object docView, out object docData, out string editorCaption)
		{
			ModelingDocData data = CreateDocData(fileName, hierarchy, itemId);
			data.Open(fileName);
			ModelingDocView view = CreateDocView(data, string.Empty, out editorCaption);
			view.Initialize();
			docData = data;
			docView = view;
			return VSConstants.S_OK;
		}
	}
	#endregion

	#region Documents
	public abstract class DocData : IDisposable
	{
		public uint Cookie { get; protected set; }

		public virtual void MarkDocumentChangedForBackup()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	public class DocumentSavedEventArgs : EventArgs
	{
		public DocumentSavedEventArgs(string oldFileName, string newFileName)
		{
			OldFileName = oldFileName;
			NewFileName = newFileName;
		}

		public string OldFileName { get; }
		public string NewFileName { get; }
	}

	/// <summary>A document: its store, its file, and the errors that loading and saving reported.</summary>
	public abstract class ModelingDocData : DocData
	{
		protected ModelingDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
		{
			ServiceProvider = serviceProvider;
		}

		protected IServiceProvider ServiceProvider { get; }
		public Store Store { get; private set; }
		public string FileName { get; private set; }
		public ModelElement RootElement { get; private set; }
		public Encoding Encoding => Encoding.UTF8;
		/// <summary>
		/// Always null, with ItemId always VSITEMID_NIL, where the SDK reports the project
		/// hierarchy and item that hold the document.
		/// </summary>
		public IVsHierarchy Hierarchy => null;
		public uint ItemId => VSConstants.VSITEMID_NIL;

		protected abstract string FormatList { get; }
		protected abstract IList<Type> GetDomainModels();
		protected abstract void Load(string fileName, bool isReload);
		protected abstract void Save(string fileName);
		protected abstract void SaveSubordinateFile(DocData subordinateDocument, string fileName);
		protected abstract string SerializedModel { get; }

		protected void SetRootElement(ModelElement rootElement) => RootElement = rootElement;

		/// <summary>Loads the file into a new store inside a transaction, which is rolled back if the load throws.</summary>
		public void Open(string fileName)
		{
			FileName = fileName;
			Store = new Store(ServiceProvider);
			Store.LoadDomainModels(GetDomainModels().ToArray());
			using (Transaction transaction = Store.TransactionManager.BeginTransaction("Load " + fileName))
			{
				Load(fileName, false);
				transaction.Commit();
			}
		}

		/// <summary>Saves the document, to another file when one is given.</summary>
		public void SaveDocument(string fileName)
		{
			string oldFileName = FileName;
			Save(fileName ?? FileName);
			FileName = fileName ?? FileName;
			OnDocumentSaved(new DocumentSavedEventArgs(oldFileName, FileName));
		}

		/// <summary>Saves the document's subordinate diagram document alone, as when its window is saved.</summary>
		public void SaveDiagramDocument(string fileName) => SaveSubordinateFile(this, fileName);

		/// <summary>The model as Visual Studio keeps it for backup and recovery.</summary>
		public string GetBackupText() => SerializedModel;

		protected virtual void OnDocumentSaved(EventArgs e)
		{
		}

		protected void AddErrorListItem(ModelingErrorListItem item) => ErrorList.Get(ServiceProvider)?.Add(item);

		/// <summary>
		/// Suspending and resuming the error-list refresh and file-change notifications do nothing
		/// in this stub; the shell pauses them around loads and saves.
		/// </summary>
		protected void SuspendErrorListRefresh()
		{
		}

		protected void ResumeErrorListRefresh()
		{
		}

		protected void SuspendFileChangeNotification(string fileName)
		{
		}

		protected void ResumeFileChangeNotification(string fileName)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Store != null)
				Store.Dispose();
		}
	}

	public class SubordinateDocumentLockHolder : IDisposable
	{
		public DocData SubordinateDocData { get; }

		public void Dispose()
		{
		}
	}

	/// <summary>Without a project system there are no subordinate project items to lock.</summary>
	public static class SubordinateFileHelper
	{
		public static uint GetChildProjectItemId(IVsHierarchy hierarchy, uint itemId, string extension) => VSConstants.VSITEMID_NIL;

		public static SubordinateDocumentLockHolder LockSubordinateDocument(IServiceProvider serviceProvider, DocData parentDocument, string fileName, uint itemId) => null;
	}

	/// <summary>No schemas are installed here.</summary>
	public class ModelingSchemaResolver : ISchemaResolver
	{
		public ModelingSchemaResolver(IServiceProvider serviceProvider)
		{
		}

		public IList<string> ResolveSchema(string targetNamespace) => null;
	}

	public abstract class ModelingDocView
	{
		private ICollection selection = new object[0];

		protected ModelingDocView(ModelingDocData docData, IServiceProvider serviceProvider)
		{
			DocData = docData;
			ServiceProvider = serviceProvider;
		}

		public ModelingDocData DocData { get; }
		protected IServiceProvider ServiceProvider { get; }
		public object PrimarySelection => selection.Cast<object>().FirstOrDefault();
		public ICollection SelectedElements => selection;
		public IHelpService SelectionHelpService => null;
		public bool IsLoaded { get; private set; }

		protected virtual bool LoadView() => true;

		public bool Initialize() => IsLoaded = LoadView();

		public void SelectObjects(ICollection objects)
		{
			selection = objects;
			OnSelectionChanged(EventArgs.Empty);
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
		}
	}

	public abstract class DiagramDocView : ModelingDocView
	{
		protected DiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}

		protected abstract CommandID ContextMenuId { get; }
		protected abstract string DefaultToolboxTabName { get; }
		protected abstract int DefaultToolboxTabToolboxItemsCount { get; }
	}

	public abstract class SingleDiagramDocView : DiagramDocView
	{
		private Diagram diagram;

		protected SingleDiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}

		/// <summary>The diagram shown; setting it gives the diagram its view.</summary>
		public Diagram Diagram
		{
			get { return diagram; }
			set
			{
				diagram = value;
				CurrentDiagramView = new DiagramView(value, ServiceProvider?.GetService(typeof(System.Drawing.Design.IToolboxService)) as System.Drawing.Design.IToolboxService);
				value.ActiveDiagramView = CurrentDiagramView;
			}
		}

		public DiagramView CurrentDiagramView { get; private set; }
	}
	#endregion

	#region Error list and validation
	/// <summary>An entry of the error list.</summary>
	public class ModelingErrorListItem
	{
		public ModelingErrorListItem(string kind, string text, string file, int line, int column)
		{
			Kind = kind;
			Text = text;
			File = file;
			Line = line;
			Column = column;
		}

		public string Kind { get; }
		public string Text { get; }
		public string File { get; }
		public int Line { get; }
		public int Column { get; }

		public override string ToString() => string.Format(CultureInfo.CurrentCulture, "{0} {1}({2},{3}): {4}", Kind, File, Line, Column, Text);
	}

	public class SerializationErrorListItem : ModelingErrorListItem
	{
		public SerializationErrorListItem(IServiceProvider serviceProvider, SerializationMessage message)
			: base(message.Kind.ToString(), message.Message, message.Location, message.Line, message.Column)
		{
		}
	}

	/// <summary>The error list: a service of the host that documents and validation report into.</summary>
	public class ErrorList
	{
		public List<ModelingErrorListItem> Items { get; } = new List<ModelingErrorListItem>();

		public void Add(ModelingErrorListItem item) => Items.Add(item);

		internal static ErrorList Get(IServiceProvider serviceProvider) => serviceProvider?.GetService(typeof(ErrorList)) as ErrorList;
	}

	/// <summary>Puts validation messages on the error list, and takes them off when they are cleared.</summary>
	public class ErrorListObserver : ValidationMessageObserver, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private readonly List<ModelingErrorListItem> added = new List<ModelingErrorListItem>();

		public ErrorListObserver(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		protected override void OnValidationMessageAdded(ValidationMessage addedMessage)
		{
			ModelingErrorListItem item = new ModelingErrorListItem(addedMessage.Type.ToString(), addedMessage.Code + ": " + addedMessage.Description, string.Join(", ", addedMessage.ReferencedModelElements), addedMessage.Line, addedMessage.Column);
			added.Add(item);
			ErrorList.Get(serviceProvider)?.Add(item);
		}

		protected override void OnValidationMessagesCleared()
		{
			ErrorList list = ErrorList.Get(serviceProvider);
			if (list != null)
				list.Items.RemoveAll(added.Contains);
			added.Clear();
		}

		public void Dispose() => OnValidationMessagesCleared();
	}

	public class VsValidationController : ValidationController
	{
		/// <summary>
		/// Both arguments are ignored, and no ErrorListObserver is attached. Validation messages
		/// stay in the controller and reach the ErrorList only if the caller adds an observer,
		/// unlike the SDK's controller, which reports to the Visual Studio error list.
		/// </summary>
		public VsValidationController(IServiceProvider serviceProvider, Type toolWindowType)
		{
		}
	}
	#endregion

	#region Commands
	/// <summary>What the shell knows of the user's focus: the active document, its view and the selection.</summary>
	public interface IMonitorSelectionService
	{
		object CurrentDocument { get; }
		object CurrentDocumentView { get; }
		ICollection CurrentSelection { get; }
	}

	public class MonitorSelectionService : IMonitorSelectionService
	{
		public object CurrentDocument { get; set; }
		public object CurrentDocumentView { get; set; }
		public ICollection CurrentSelection => (CurrentDocumentView as ModelingDocView)?.SelectedElements ?? new object[0];
	}

	public static class CommonModelingCommands
	{
		private static readonly Guid CommandSetId = new Guid("66ba3d9e-2d5f-4b9a-9b25-5e5c2f0a0001");
		public static readonly CommandID Validate = new CommandID(CommandSetId, 1);
		public static readonly CommandID ValidateModel = new CommandID(CommandSetId, 2);
	}

	/// <summary>A command whose status handler runs each time the shell asks for its status.</summary>
	public class DynamicStatusMenuCommand : MenuCommand
	{
		private readonly EventHandler statusHandler;

		public DynamicStatusMenuCommand(EventHandler statusHandler, EventHandler invokeHandler, CommandID id)
			: base(invokeHandler, id)
		{
			this.statusHandler = statusHandler;
		}

		public override int OleStatus
		{
			get
			{
				statusHandler?.Invoke(this, EventArgs.Empty);
				return base.OleStatus;
			}
		}
	}

	public class CommandContextBoundMenuCommand : MenuCommand
	{
		/// <summary>
		/// The service provider and context GUIDs are dropped, so the command is always available.
		/// In the SDK, such a command is shown only while one of its contexts is active.
		/// </summary>
		public CommandContextBoundMenuCommand(IServiceProvider serviceProvider, EventHandler invokeHandler, CommandID id, Guid[] contexts)
			: base(invokeHandler, id)
		{
		}
	}

	/// <summary>A set of menu commands, added to the shell's menu command service when initialized.</summary>
	public abstract class CommandSet
	{
		protected CommandSet(IServiceProvider serviceProvider)
		{
			ServiceProvider = serviceProvider;
		}

		protected IServiceProvider ServiceProvider { get; }

		protected IMonitorSelectionService MonitorSelection
			=> (IMonitorSelectionService)ServiceProvider.GetService(typeof(IMonitorSelectionService)) ?? new MonitorSelectionService();

		protected ICollection CurrentSelection => MonitorSelection.CurrentSelection;

		protected virtual IList<MenuCommand> GetMenuCommands() => new List<MenuCommand>();

		public void Initialize()
		{
			IMenuCommandService menus = (IMenuCommandService)ServiceProvider.GetService(typeof(IMenuCommandService));
			foreach (MenuCommand command in GetMenuCommands())
				menus.AddCommand(command);
		}
	}
	#endregion

	#region Model explorer
	public abstract class ToolWindow : IServiceProvider
	{
		private readonly IServiceProvider serviceProvider;

		protected ToolWindow(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		public abstract string WindowTitle { get; }
		protected abstract int BitmapResource { get; }
		protected abstract int BitmapIndex { get; }
		public bool IsVisible { get; private set; }

		public virtual void Show() => IsVisible = true;

		public object GetService(Type serviceType) => serviceProvider.GetService(serviceType);
	}

	/// <summary>The model explorer: a tree of the current document's model.</summary>
	public abstract class ModelExplorerToolWindow : ToolWindow
	{
		private ModelExplorerTreeContainer treeContainer;
		private ICollection selection = new object[0];

		protected ModelExplorerToolWindow(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		protected abstract ModelExplorerTreeContainer CreateTreeContainer();

		public ModelExplorerTreeContainer TreeContainer => treeContainer ?? (treeContainer = CreateTreeContainer());
		public object PrimarySelection => selection.Cast<object>().FirstOrDefault();
		public IHelpService SelectionHelpService => null;

		/// <summary>Shows the window with the tree of the current document.</summary>
		public override void Show()
		{
			base.Show();
			ModelingDocData document = (GetService(typeof(IMonitorSelectionService)) as IMonitorSelectionService)?.CurrentDocument as ModelingDocData;
			TreeContainer.Refresh(document?.Store);
		}

		public ICollection GetSelectedComponents() => selection;

		public void SelectObjects(ICollection objects)
		{
			selection = objects;
			OnSelectionChanged(EventArgs.Empty);
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
		}
	}

	public class ExplorerTreeNode
	{
		internal ExplorerTreeNode(ModelElement element)
		{
			Element = element;
		}

		public ModelElement Element { get; }
		public List<ExplorerTreeNode> Children { get; } = new List<ExplorerTreeNode>();
		public string Text => Element.ToString();
	}

	public abstract class ModelExplorerTreeContainer
	{
		private readonly Dictionary<ModelElement, ExplorerTreeNode> nodes = new Dictionary<ModelElement, ExplorerTreeNode>();

		protected ModelExplorerTreeContainer(IServiceProvider serviceProvider)
		{
		}

		protected abstract CommandID ContextMenuCommandId { get; }
		protected abstract Guid RootElementDomainClassId { get; }
		protected abstract IElementVisitor CreateElementVisitor();
		protected abstract IList FindRootElements(Store store);

		public List<ExplorerTreeNode> RootNodes { get; } = new List<ExplorerTreeNode>();

		/// <summary>Rebuilds the tree: each root element and what it embeds.</summary>
		public void Refresh(Store store)
		{
			RootNodes.Clear();
			nodes.Clear();
			if (store == null)
				return;
			foreach (ModelElement root in FindRootElements(store))
				new DepthFirstElementWalker(CreateElementVisitor(), new EmbeddingVisitorFilter(), false).DoTraverse(root);
		}

		internal void AddNode(ModelElement element)
		{
			ExplorerTreeNode node = new ExplorerTreeNode(element);
			nodes[element] = node;
			ModelElement parent = DomainClassInfo.FindEmbeddingElement(element);
			ExplorerTreeNode parentNode;
			if (parent != null && nodes.TryGetValue(parent, out parentNode))
				parentNode.Children.Add(node);
			else
				RootNodes.Add(node);
		}
	}

	public class ExplorerElementVisitor : IElementVisitor
	{
		private readonly ModelExplorerTreeContainer container;

		public ExplorerElementVisitor(ModelExplorerTreeContainer container)
		{
			this.container = container;
		}

		public void StartTraverse(ElementWalker walker)
		{
		}

		public bool Visit(ElementWalker walker, ModelElement element)
		{
			container.AddNode(element);
			return true;
		}

		public void EndTraverse(ElementWalker walker)
		{
		}
	}
	#endregion

	#region Registration attributes
	public enum RelatedFileType { EditType }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ProvideRelatedFileAttribute : Attribute
	{
		/// <summary>
		/// Both extensions are discarded; the attribute registers nothing in this stub.
		/// </summary>
		public ProvideRelatedFileAttribute(string primaryFileExtension, string relatedFileExtension)
		{
		}

		public RelatedFileType FileOptions { get; set; }
		public string ProjectSystem { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RegisterAsDslToolsEditorAttribute : Attribute
	{
	}
	#endregion
}
