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
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;

internal static class Program
{
	private const string PackageGuid = "6820c7c3-6253-466f-b44e-90a8b7edeb02";
	private static readonly CommandID ViewExplorer = new CommandID(new Guid("a0e68c19-eb85-487d-b0df-1b1a5cdcfc21"), 0x1);

	private static readonly ServiceContainer host = new ServiceContainer();
	private static readonly ErrorList errorList = new ErrorList();
	private static readonly MonitorSelectionService selection = new MonitorSelectionService();
	private static ModelingPackage package;

	private static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("usage: tpl-host open|validate|validate-selection NAME|explorer|save [NEWFILE] FILE ...");
			return 2;
		}
		host.AddService(typeof(ErrorList), errorList);
		host.AddService(typeof(IMonitorSelectionService), selection);
		package = LoadPackage();
		string command = args[0], file = args[1];
		if (!Open(file))
			return 1;
		switch (command)
		{
			case "open": break;
			case "validate": Invoke(CommonModelingCommands.ValidateModel); break;
			case "validate-selection": Select(args[2]); Invoke(CommonModelingCommands.Validate); break;
			case "explorer": Invoke(ViewExplorer); PrintExplorer(); return 0;
			case "save": ((ModelingDocData)selection.CurrentDocument).SaveDocument(args.Length > 2 ? System.IO.Path.GetFullPath(args[2]) : null); Console.WriteLine("saved " + ((ModelingDocData)selection.CurrentDocument).FileName); break;
			default: Console.Error.WriteLine("unknown command " + command); return 2;
		}
		PrintDocument();
		return 0;
	}

	/// <summary>Finds the package by its GUID, as Visual Studio does from its registration, and sites it.</summary>
	private static ModelingPackage LoadPackage()
	{
		Type type = Assembly.Load("RalvoLin.TagParseLanguage.Package").GetTypes().Single(t => t.GUID == new Guid(PackageGuid) && typeof(Package).IsAssignableFrom(t));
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
			selection.CurrentDocument = data;
			selection.CurrentDocumentView = view;
			return true;
		}
		catch (InvalidOperationException e)
		{
			Console.WriteLine("Cannot open " + file + ": " + e.Message);
			PrintErrorList();
			return false;
		}
	}

	private static void Invoke(CommandID id)
	{
		MenuCommand command = ((IMenuCommandService)package.GetService(typeof(IMenuCommandService))).FindCommand(id);
		int status = command.OleStatus;
		if (command.Enabled && command.Visible)
			command.Invoke();
		else
			Console.WriteLine("The command is not available for the selection.");
	}

	private static void Select(string name)
	{
		ModelingDocView view = (ModelingDocView)selection.CurrentDocumentView;
		ModelElement element = view.DocData.Store.ElementDirectory.AllElements.FirstOrDefault(e => !(e is ElementLink) && !(e is PresentationElement) && SerializationUtilities.GetElementName(e) == name);
		view.SelectObjects(element == null ? new object[0] : new object[] { element });
	}

	private static void PrintDocument()
	{
		ModelingDocData document = (ModelingDocData)selection.CurrentDocument;
		Console.WriteLine("Model " + document.FileName + ":");
		foreach (ModelElement element in document.Store.ElementDirectory.AllElements.Where(e => !(e is PresentationElement) && !(e is PresentationViewsSubject) && !(e is ParentShapeContainsNestedChildShapes)))
			Console.WriteLine("  " + Describe(element));
		Diagram diagram = (document.RootElement == null ? null : PresentationViewsSubject.GetPresentation(document.RootElement).OfType<Diagram>().FirstOrDefault());
		Console.WriteLine("Diagram:");
		foreach (ShapeElement shape in diagram?.NestedChildShapes ?? Enumerable.Empty<ShapeElement>())
		{
			LinkShape link = shape as LinkShape;
			Console.WriteLine("  " + shape.GetType().Name + " of " + (shape.ModelElement == null ? "nothing" : Name(shape.ModelElement))
				+ (link != null ? " from " + Name(link.FromShape?.ModelElement) + " to " + Name(link.ToShape?.ModelElement) : " at " + shape.AbsoluteBounds));
		}
		PrintErrorList();
	}

	private static string Name(ModelElement element) => element == null ? "nothing" : element is ElementLink ? element.GetType().Name : element.GetType().Name + " " + SerializationUtilities.GetElementName(element);

	private static string Describe(ModelElement element)
	{
		ElementLink link = element as ElementLink;
		if (link != null)
			return link.GetType().Name + ": " + string.Join(" -> ", link.LinkedElements.Select(Name));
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
		ModelExplorerToolWindow window = (ModelExplorerToolWindow)package.GetToolWindow(Assembly.Load("RalvoLin.TagParseLanguage.Package").GetType("RalvoLin.TagParseLanguage.TagParseLanguageExplorerToolWindow"), false);
		Console.WriteLine(window.WindowTitle + (window.IsVisible ? " (shown)" : " (hidden)") + ":");
		foreach (ExplorerTreeNode node in window.TreeContainer.RootNodes)
			PrintNode(node, "  ");
	}

	private static void PrintNode(ExplorerTreeNode node, string indent)
	{
		Console.WriteLine(indent + Name(node.Element));
		foreach (ExplorerTreeNode child in node.Children)
			PrintNode(child, indent + "  ");
	}
}
