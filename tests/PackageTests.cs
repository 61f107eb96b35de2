/*
 * Runs the package inside PackageHost and checks what a user meets in the editor. It covers what
 * package initialization registers, opening the Tyre model onto its diagram, refusing a broken
 * file while listing its error, and saving the model and diagram separately. It also covers both
 * validate commands and the model explorer. Each test starts from a freshly sited package and its
 * own temporary folder, and most open the model through OpenTyre so the selection service holds
 * the document and view the commands act on.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using Xunit;

namespace RalvoLin.TagParseLanguage.Tests
{
	/// <summary>The package in its host: open, save, menu commands, model explorer.</summary>
	public class PackageTests : PackageHost
	{
		[Fact]
		public void InitializeRegistersEditorFactoryCommandsToolWindowAndToolbox()
		{
			IMenuCommandService menus = (IMenuCommandService)package.GetService(typeof(IMenuCommandService));
			Assert.IsType<TagParseLanguageEditorFactory>(Assert.Single(package.EditorFactories));
			// Each of these command Ids must be registered with the package's menu service.
			Assert.All(new[] { Constants.ViewTagParseLanguageExplorerCommand, CommonModelingCommands.ValidateModel, CommonModelingCommands.Validate }, id => Assert.NotNull(menus.FindCommand(id)));
			Assert.IsType<TagParseLanguageExplorerToolWindow>(package.GetToolWindow(typeof(TagParseLanguageExplorerToolWindow), true));
			// The toolbox items are compared as an ordered list of Ids.
			Assert.Equal(new[] { "ParseMasterToolToolboxItem", "DecoderToolToolboxItem", "ParseManagerToDecoderToolToolboxItem" }, package.ToolboxItems.Select(i => i.Id));
			// The package must carry exactly one code generator attribute with this generator type
			// and this name.
			Assert.Single(package.GetType().GetCustomAttributes(typeof(ProvideCodeGeneratorAttribute), false).Cast<ProvideCodeGeneratorAttribute>(), a => a.Type == typeof(Ralvolin.TagParseLanguage.CodeGenerator) && a.Name == "TclFileCodeGenerator");
		}

		[Fact]
		public void OpenShowsModelOnItsDiagramWithEmptyErrorList()
		{
			TagParseLanguageDocData document = OpenTyre();

			TagParseLanguageDocView view = (TagParseLanguageDocView)selection.CurrentDocumentView;
			Assert.True(view.IsLoaded);
			Assert.Same(document.RootElement, view.Diagram.ModelElement);
			// The Tyre model gives one ParseMaster shape, one shape per decoder and one connector
			// per link, in this order among the diagram's nested shapes.
			Assert.Equal(new[] { "ParseManagerShape", "DecoderShape", "DecoderShape", "DecoderConnector", "DecoderConnector" }, view.Diagram.NestedChildShapes.Select(s => s.GetType().Name));
			Assert.Empty(errorList.Items);
		}

		[Fact]
		public void OpenOfBrokenFileListsSerializationErrorAndRefusesToOpen()
		{
			string file = Path.Combine(folder, "broken.tpl2");
			File.WriteAllText(file, "<tagParse><parseMaster>");

			InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => Open(file));

			Assert.Equal(TagParseLanguageDomainModel.SingletonResourceManager.GetString("CannotOpenDocument"), e.Message);
			// The load error reaches the error list with its file and line even though opening
			// throws.
			Assert.Contains(errorList.Items, i => i.Kind == "Error" && i.File == file && i.Line == 1);
		}

		[Fact]
		public void SaveWritesModelAndDiagramThatOpenReadsBack()
		{
			TagParseLanguageDocData document = OpenTyre();
			string copy = Path.Combine(folder, "copy.tpl2");

			document.SaveDocument(copy);

			Assert.True(File.Exists(copy + ".diagram"));
			// GetBackupText is compared with the saved file after a leading byte order mark is
			// dropped, since the file may start with one and the text does not.
			Assert.Equal(File.ReadAllText(copy).TrimStart('\uFEFF'), document.GetBackupText());
			TagParseLanguageDocData reopened = Open(copy);
			Assert.Equal(new[] { "pressure", "flat" }, ((TagParse)reopened.RootElement).Decoders.Select(d => d.DecoderName));
			// Five nested shapes: one ParseMaster shape, two decoder shapes and two connectors.
			Assert.Equal(5, ((TagParseLanguageDocView)selection.CurrentDocumentView).Diagram.NestedChildShapes.Count);
			Assert.Empty(errorList.Items);

			ShapeElement shape = View.Diagram.NestedChildShapes[0];
			using (Transaction t = reopened.Store.TransactionManager.BeginTransaction("move"))
			{
				shape.AbsoluteBounds = new RectangleD(5, 5, 1.5, 1);
				t.Commit();
			}
			string model = File.ReadAllText(copy);
			// Saving the diagram document alone must write the new bounds into the .diagram file
			// and leave the model file exactly as it was.
			reopened.SaveDiagramDocument(copy + ".diagram");
			Assert.Contains("absoluteBounds=\"5, 5, 1.5, 1\"", File.ReadAllText(copy + ".diagram"));
			Assert.Equal(model, File.ReadAllText(copy));
		}

		[Fact]
		public void ValidateCommandListsWarningForDecoderWithoutParseMaster()
		{
			// With the flat decoder left out of the ParseMaster, validation must find exactly one
			// problem: a DSL0001 warning whose file entry names flat.
			OpenTyre(secondDecoderUnused: true);

			Invoke(CommonModelingCommands.ValidateModel);

			ModelingErrorListItem item = Assert.Single(errorList.Items);
			Assert.Equal("Warning", item.Kind);
			Assert.StartsWith("DSL0001", item.Text);
			Assert.Contains("flat", item.File);
		}

		[Fact]
		public void ValidateSelectionCommandValidatesOnlyTheSelectedElement()
		{
			TagParseLanguageDocData document = OpenTyre(secondDecoderUnused: true);
			TagParseLanguageDocView view = (TagParseLanguageDocView)selection.CurrentDocumentView;
			MenuCommand command = ((IMenuCommandService)package.GetService(typeof(IMenuCommandService))).FindCommand(CommonModelingCommands.Validate);
			// Bit 2 of OleStatus is the OLECMDF enabled flag, so the command must start disabled
			// while nothing is selected.
			Assert.Equal(0, command.OleStatus & 2);

			// The first decoder shape is pressure, which is linked to the ParseMaster; validating
			// only this shape must not report the unlinked flat decoder.
			view.SelectObjects(new object[] { view.Diagram.NestedChildShapes.OfType<DecoderShape>().First() });
			Invoke(CommonModelingCommands.Validate);

			Assert.Empty(errorList.Items);
		}

		[Fact]
		public void ExplorerCommandShowsTreeOfTheModel()
		{
			OpenTyre();

			Invoke(Constants.ViewTagParseLanguageExplorerCommand);

			TagParseLanguageExplorerToolWindow window = (TagParseLanguageExplorerToolWindow)package.GetToolWindow(typeof(TagParseLanguageExplorerToolWindow), false);
			Assert.True(window.IsVisible);
			ExplorerTreeNode root = Assert.Single(window.TreeContainer.RootNodes);
			Assert.IsType<TagParse>(root.Element);
			// The explorer lists the ParseMaster and both decoders under the single TagParse root,
			// in model order.
			Assert.Equal(new[] { "ParseMaster Tyre", "Decoder pressure", "Decoder flat" }, root.Children.Select(c => c.Text));
		}
	}
}
