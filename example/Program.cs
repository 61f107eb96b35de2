// Plays Visual Studio's part for the TagParseLanguage package: loads and sites the package, opens the
// file given through the registered editor factory, runs one user action and prints what Visual Studio
// would show. Usage: tpl-host COMMAND FILE [ARGS] (see README).
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;

/// <summary>
/// Acts as the shell for one run: the static fields below hold the services and the open document
/// that every command shares. Open must run before anything that reads Document or View.
/// </summary>
internal static class Program
{
	/// <summary>
	/// LoadPackage picks the package type whose GUID equals this value.
	/// </summary>
	private const string PackageGuid = "6820c7c3-6253-466f-b44e-90a8b7edeb02";
	/// <summary>
	/// Invoke looks this command up through the package's menu command service, as it does for the
	/// modeling commands.
	/// </summary>
	private static readonly CommandID ViewExplorer = new CommandID(new Guid("a0e68c19-eb85-487d-b0df-1b1a5cdcfc21"), 0x1);

	/// <summary>
	/// The package reaches the ErrorList and the selection service through this container once
	/// LoadPackage sites it.
	/// </summary>
	private static readonly ServiceContainer host = new ServiceContainer();
	private static readonly ErrorList errorList = new ErrorList();
	private static readonly MonitorSelectionService selection = new MonitorSelectionService();
	/// <summary>
	/// Stays null until Main calls LoadPackage. Open, Invoke, SelectTool and PrintExplorer all use
	/// it.
	/// </summary>
	private static ModelingPackage package;

	private static int Main(string[] args)
	{
		// A command ending in "register" needs only itself, and every other command also needs a
		// file. For example, "tpl-host open" has 1 argument, 1 < 2, so it prints the usage and
		// exits with 2.
		if (args.Length < (args.Length > 0 && args[0].EndsWith("register") ? 1 : 2))
		{
			Console.Error.WriteLine("usage: tpl-host register|unregister, or tpl-host COMMAND FILE [ARGS] [--save]; commands: generate, transform, open, validate, validate-selection NAME, explorer, save [NEWFILE], add parsemaster|decoder, connect SOURCE TARGET, cut NAME, delete NAME, copy NAME");
			return 2;
		}
		// Both services are added before LoadPackage sites the package, so the package can find
		// them through the host.
		host.AddService(typeof(ErrorList), errorList);
		host.AddService(typeof(IMonitorSelectionService), selection);
		package = LoadPackage();
		// "--save" may stand anywhere. It is removed so that args[1] is always the file and
		// args[2] the first command argument.
		bool save = args.Contains("--save");
		args = args.Where(a => a != "--save").ToArray();
		string command = args[0], file = args.Length > 1 ? args[1] : null;
		switch (command)
		{
			// These commands do not open the file in the editor, so they return before Open.
			case "generate": return Generate(file);
			case "transform": return Transform(file);
			case "register": case "unregister": return Register(command == "register");
		}
		// If Open fails, it has already printed the reason and the error list, and the run exits
		// with 1.
		if (!Open(file))
			return 1;
		switch (command)
		{
			case "open": break;
			case "validate": Invoke(CommonModelingCommands.ValidateModel); break;
			// The element is selected first, so the Validate command's status handler sees it when
			// Invoke queries the status.
			case "validate-selection": Select(args[2]); Invoke(CommonModelingCommands.Validate); break;
			// Only the explorer tree is printed here; the document listing is skipped.
			case "explorer": Invoke(ViewExplorer); PrintExplorer(); return 0;
			// The flag is cleared so the document is not saved a second time below. A new file
			// name is made absolute against the current directory.
			case "save": save = false; Save(args.Length > 2 ? System.IO.Path.GetFullPath(args[2]) : null); break;
			case "add": Add(args[2]); break;
			case "connect": Connect(args[2], args[3]); break;
			// The element is disconnected from the root first and then deleted, both inside one
			// "Cut" transaction.
			case "cut": Change("Cut", element => { ElementOperations.MergeDisconnect(Document.RootElement, element); element.Delete(); }, args[2]); break;
			case "delete": Change("Delete", element => element.Delete(), args[2]); break;
			case "copy": Copy(args[2]); break;
			default: Console.Error.WriteLine("unknown command " + command); return 2;
		}
		// The save comes after the command, so the file includes whatever the command changed.
		if (save)
			Save(null);
		PrintDocument();
		return 0;
	}

	/// <summary>Runs the custom tool TclFileCodeGenerator on the model and prints the C# it returns.</summary>
	private static int Generate(string file)
	{
		Ralvolin.TagParseLanguage.CodeGenerator generator = new Ralvolin.TagParseLanguage.CodeGenerator();
		// A null result writes no code, but the generator's errors are still printed and set the
		// exit code.
		byte[] code = generator.Generate(file);
		if (code != null)
			Console.Write(System.Text.Encoding.UTF8.GetString(code));
		return PrintErrors(generator.Errors);
	}

	/// <summary>Runs a text template (Visual Studio's TextTemplatingFileGenerator) and prints its output.</summary>
	private static int Transform(string file)
	{
		TextTemplatingFileGenerator generator = new TextTemplatingFileGenerator();
		// The decoded text can begin with a byte order mark, which is trimmed so it is not
		// printed.
		Console.Write(System.Text.Encoding.UTF8.GetString(generator.Generate(file)).TrimStart('\uFEFF'));
		return PrintErrors(generator.Errors);
	}

	private sealed class TextTemplatingFileGenerator : Microsoft.VisualStudio.TextTemplating.VSHost.TemplatedCodeGenerator
	{
	}

	private static int PrintErrors(System.CodeDom.Compiler.CompilerErrorCollection errors)
	{
		foreach (System.CodeDom.Compiler.CompilerError error in errors)
			Console.Error.WriteLine((error.IsWarning ? "warning " : "error ") + error.ErrorNumber + ": " + error.ErrorText);
		// Warnings are printed but give exit code 0; the code is 1 only when at least one entry is
		// an error.
		return errors.HasErrors ? 1 : 0;
	}

	/// <summary>Calls the generator's COM registration function and shows its registry key.</summary>
	private static int Register(bool register)
	{
		const string key = @"SOFTWARE\Microsoft\VisualStudio\9.0\Generators\{fae04ec1-301f-11d3-bf4b-00c04f79efbc}\.tpl2\";
		// Single needs exactly one public method with the attribute and throws otherwise. The
		// method is static, so it is invoked with a null target and the generator type as its one
		// argument.
		MethodInfo method = typeof(Ralvolin.TagParseLanguage.CodeGenerator).GetMethods().Single(m => m.GetCustomAttributes(register ? typeof(System.Runtime.InteropServices.ComRegisterFunctionAttribute) : typeof(System.Runtime.InteropServices.ComUnregisterFunctionAttribute), false).Length > 0);
		method.Invoke(null, new object[] { typeof(Ralvolin.TagParseLanguage.CodeGenerator) });
		// The key is read after registration has run, so the output shows what registration left
		// there, or "no such key".
		using (Microsoft.Win32.RegistryKey generator = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key))
			Console.WriteLine(@"HKEY_LOCAL_MACHINE\" + key + (generator == null ? ": no such key" : " = " + generator.GetValue("")));
		return 0;
	}

	/// <summary>
	/// Both properties cast whatever Open stored in the selection service, so they are valid only
	/// after a successful Open.
	/// </summary>
	private static ModelingDocData Document => (ModelingDocData)selection.CurrentDocument;
	private static DiagramView View => ((SingleDiagramDocView)selection.CurrentDocumentView).CurrentDiagramView;

	private static void Save(string newFile)
	{
		// The message reads FileName after the save, so it reports the name the document has at
		// that point.
		Document.SaveDocument(newFile);
		Console.WriteLine("Saved " + Document.FileName + " and its .diagram");
	}

	/// <summary>Drops the ParseMaster or Decoder tool on the diagram.</summary>
	private static void Add(string tool)
	{
		// Any tool name other than "parsemaster", even a misspelt one, selects the Decoder tool.
		ModelingToolboxItem item = SelectTool(tool == "parsemaster" ? "ParseMasterToolToolboxItem" : "DecoderToolToolboxItem");
		// A refused drop only prints a message. The document is still printed and the exit code
		// stays 0.
		if (!View.Drop(item.Prototype))
			Console.WriteLine("Refused: the " + item.DisplayName + " cannot be added to this model.");
	}

	private static ModelingToolboxItem SelectTool(string id)
	{
		// Single throws if no toolbox item, or more than one, has this Id.
		ModelingToolboxItem item = package.ToolboxItems.Single(i => i.Id == id);
		// The tool is selected on the view first, as a user would select it, before the drop or
		// drag that follows.
		View.SelectToolboxItem(item);
		return item;
	}

	/// <summary>With the connect tool, drags from the shape of one element to the shape of another.</summary>
	private static void Connect(string source, string target)
	{
		SelectTool("ParseManagerToDecoderToolToolboxItem");
		System.Windows.Forms.Cursor cursor;
		string refusal;
		// Both centres are computed before the drag, so an unknown name throws before anything is
		// connected.
		if (!View.DragConnect(Center(source), Center(target), out cursor, out refusal))
			Console.WriteLine("Refused: " + refusal + (cursor == System.Windows.Forms.Cursors.No ? " (the cursor over " + source + " was No)" : string.Empty));
	}

	private static PointD Center(string name)
	{
		ModelElement element = Find(name);
		// Only the diagram's direct child shapes are searched, and exactly one NodeShape must
		// present the element.
		RectangleD bounds = View.Diagram.NestedChildShapes.OfType<NodeShape>().Single(s => s.ModelElement == element).AbsoluteBounds;
		// Bounds with X=1, Y=2, width 4 and height 2 give the centre (3, 3).
		return new PointD(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
	}

	/// <summary>The element with the name, or for CLASS#N the Nth element of the class (elements added from the toolbox have no name).</summary>
	private static ModelElement Find(string name)
	{
		string[] parts = name.Split('#');
		// Links and presentation elements are left out, so "#N" counts only domain elements.
		IEnumerable<ModelElement> elements = Document.Store.ElementDirectory.AllElements.Where(e => !(e is ElementLink) && !(e is PresentationElement));
		// "Decoder#2" splits into "Decoder" and "2" and picks the second element whose runtime
		// type name is Decoder, because the index is 1-based. A name with no '#' (or more than
		// one) is matched by its serialized name instead, and First throws when nothing matches.
		return parts.Length == 2 ? elements.Where(e => e.GetType().Name == parts[0]).ElementAt(int.Parse(parts[1]) - 1)
			: elements.First(e => SerializationUtilities.GetElementName(e) == name);
	}

	private static void Change(string name, Action<ModelElement> change, string elementName)
	{
		// The change is committed only if it returns normally. If it throws, the transaction is
		// disposed without a commit.
		using (Transaction transaction = Document.Store.TransactionManager.BeginTransaction(name))
		{
			change(Find(elementName));
			transaction.Commit();
		}
	}

	/// <summary>Copies the element with its copy closure, and pastes it into the model.</summary>
	private static void Copy(string name)
	{
		// AddGraph with true adds the element together with its copy closure. The prototype is
		// then dropped on the view, the way a paste is.
		ElementGroup group = new ElementGroup(Document.Store.DefaultPartition);
		group.AddGraph(Find(name), true);
		if (!View.Drop(group.CreatePrototype()))
			Console.WriteLine("Refused: the copy of " + name + " cannot be pasted into this model.");
	}

	/// <summary>Finds the package by its GUID, as Visual Studio does from its registration, and sites it.</summary>
	private static ModelingPackage LoadPackage()
	{
		// Exactly one type in the assembly must both carry this GUID and derive from Package, or
		// Single throws.
		Type type = Assembly.Load("RalvoLin.TagParseLanguage.Package").GetTypes().Single(t => t.GUID == new Guid(PackageGuid) && typeof(Package).IsAssignableFrom(t));
		// Passing true allows a non-public constructor.
		ModelingPackage loaded = (ModelingPackage)Activator.CreateInstance(type, true);
		loaded.SetSite(host);
		return loaded;
	}

	/// <summary>Opens the file in the package's editor, and makes it the current document.</summary>
	private static bool Open(string file)
	{
		try
		{
			object view, data;
			string caption;
			package.EditorFactories[0].CreateEditorInstance(System.IO.Path.GetFullPath(file), null, VSConstants.VSITEMID_NIL, out view, out data, out caption);
			// The editor factory's document data and view become the current document and view,
			// which every later command reads.
			selection.CurrentDocument = data;
			selection.CurrentDocumentView = view;
			return true;
		}
		catch (InvalidOperationException e)
		{
			// Only InvalidOperationException is caught here; any other failure propagates out of
			// Main.
			Console.WriteLine("Cannot open " + file + ": " + e.Message);
			PrintErrorList();
			return false;
		}
	}

	private static void Invoke(CommandID id)
	{
		MenuCommand command = ((IMenuCommandService)package.GetService(typeof(IMenuCommandService))).FindCommand(id);
		_ = command.OleStatus; // the shell asks for the status first, which runs the command's status handler
		// The command runs only when its status handler has left it both enabled and visible.
		if (command.Enabled && command.Visible)
			command.Invoke();
		else
			Console.WriteLine("The command is not available for the selection.");
	}

	private static void Select(string name)
	{
		((ModelingDocView)selection.CurrentDocumentView).SelectObjects(new object[] { Find(name) });
	}

	private static void PrintDocument()
	{
		ModelingDocData document = (ModelingDocData)selection.CurrentDocument;
		Console.WriteLine("Model " + document.FileName + ":");
		// Shapes and the two presentation relationships are left out, so the list shows only
		// domain elements and domain links.
		foreach (ModelElement element in document.Store.ElementDirectory.AllElements.Where(e => !(e is PresentationElement) && !(e is PresentationViewsSubject) && !(e is ParentShapeContainsNestedChildShapes)))
			Console.WriteLine("  " + Describe(element));
		// The diagram is found through the root element's presentations. A null root or no diagram
		// gives an empty "Diagram:" section.
		Diagram diagram = (document.RootElement == null ? null : PresentationViewsSubject.GetPresentation(document.RootElement).OfType<Diagram>().FirstOrDefault());
		Console.WriteLine("Diagram:");
		foreach (ShapeElement shape in diagram?.NestedChildShapes ?? Enumerable.Empty<ShapeElement>())
		{
			LinkShape link = shape as LinkShape;
			// A connector is printed with its two ends, and any other shape with its bounds.
			Console.WriteLine("  " + shape.GetType().Name + " of " + (shape.ModelElement == null ? "nothing" : Name(shape.ModelElement))
				+ (link != null ? " from " + Name(link.FromShape?.ModelElement) + " to " + Name(link.ToShape?.ModelElement) : " at " + shape.AbsoluteBounds));
		}
		PrintErrorList();
	}

	/// <summary>
	/// Links are shown by type name only; other elements by type name and serialized name; null as
	/// "nothing".
	/// </summary>
	private static string Name(ModelElement element) => element == null ? "nothing" : element is ElementLink ? element.GetType().Name : element.GetType().Name + " " + SerializationUtilities.GetElementName(element);

	private static string Describe(ModelElement element)
	{
		ElementLink link = element as ElementLink;
		if (link != null)
			return link.GetType().Name + ": " + string.Join(" -> ", link.LinkedElements.Select(Name));
		// AllDomainProperties also includes inherited properties, each printed as Name=value.
		return Name(element) + " " + string.Join(" ", element.GetDomainClass().AllDomainProperties.Select(p => p.Name + "=" + p.GetValue(element)));
	}

	private static void PrintErrorList()
	{
		Console.WriteLine("Error list (" + errorList.Items.Count + "):");
		foreach (ModelingErrorListItem item in errorList.Items)
			Console.WriteLine("  " + item);
	}

	private static void PrintExplorer()
	{
		// The tool window type is loaded by name from the package assembly. The explorer command
		// invoked just before is what shows the window.
		ModelExplorerToolWindow window = (ModelExplorerToolWindow)package.GetToolWindow(Assembly.Load("RalvoLin.TagParseLanguage.Package").GetType("RalvoLin.TagParseLanguage.TagParseLanguageExplorerToolWindow"), false);
		Console.WriteLine(window.WindowTitle + (window.IsVisible ? " (shown)" : " (hidden)") + ":");
		foreach (ExplorerTreeNode node in window.TreeContainer.RootNodes)
			PrintNode(node, "  ");
	}

	/// <summary>
	/// Each level of depth adds two spaces to the indent.
	/// </summary>
	private static void PrintNode(ExplorerTreeNode node, string indent)
	{
		Console.WriteLine(indent + Name(node.Element));
		foreach (ExplorerTreeNode child in node.Children)
			PrintNode(child, indent + "  ");
	}
}
