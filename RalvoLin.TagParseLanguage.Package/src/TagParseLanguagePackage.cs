using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.IO;

namespace RalvoLin.TagParseLanguage
{
	#region TagParseLanguagePackageBase class
	/// <summary>
	/// DSL package class.
	/// </summary>
	[ComVisible(true)]
	[DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\9.0")]
	// Using UseManagedResourcesOnly since we don't ship a localizable resource dll for this VSIP dev kit package.
	[PackageRegistration(RegisterUsing = RegistrationMethod.Assembly, UseManagedResourcesOnly = true)]
	[ProvideEditorFactoryAttribute(typeof(TagParseLanguageEditorFactory), 103, TrustLevel = __VSEDITORTRUSTLEVEL.ETL_AlwaysTrusted)]
	[ProvideToolWindowAttribute(typeof(TagParseLanguageExplorerToolWindow), MultiInstances = false, Orientation = ToolWindowOrientation.Right, Style = VsDockStyle.Tabbed, Window = "{3ae79031-e1bc-11d0-8f78-00a0c9110057}")]
	// The following attributes allow the tool window to show up automatically while a document is being edited, but not otherwise.
	[ProvideToolWindowVisibility(typeof(TagParseLanguageExplorerToolWindow), Constants.TagParseLanguageEditorFactoryId)]
	// The following attributes handle file extension association for this editor, along with displaying the document tab icon
	[ProvideRelatedFileAttribute("." + Constants.DesignerFileExtension, Constants.DefaultDiagramExtension, ProjectSystem = "{fae04ec0-301f-11d3-bf4b-00c04f79efbc}", FileOptions = RelatedFileType.EditType)]
	[ProvideRelatedFileAttribute("." + Constants.DesignerFileExtension, Constants.DefaultDiagramExtension, ProjectSystem = "{f184b08f-c81c-45f6-a57f-5abd9991f28f}", FileOptions = RelatedFileType.EditType)]
	[RegisterAsDslToolsEditor]
	[ProvideEditorExtensionAttribute(/* editor type*/ typeof(TagParseLanguageEditorFactory),
	/* Extension of asset for which editor type is called */ "." + Constants.DesignerFileExtension,
	/* Editor registry property value, using IDB_VSPACKAGEICONS+101 resource*/ 32)]
	internal abstract class TagParseLanguagePackageBase : ModelingPackage
	{
		#region Overrides
		/// <summary>
		/// Initialize this package by initializing all command sets and modeling
		/// editor factories
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			// Register the editor factory for TagParseLanguageDocData
			this.RegisterEditorFactory(new TagParseLanguageEditorFactory(this));
			// Register the command set for TagParseLanguage
			TagParseLanguageCommandSet commandSetTagParseLanguage = new TagParseLanguageCommandSet(this);
			commandSetTagParseLanguage.Initialize();
			// Register the tool window for TagParseLanguage
			AddToolWindow(typeof(TagParseLanguageExplorerToolWindow));
			// Set up the toolbox when running at design time
			if (DesignTimeRunMode)
			{
				SetupDynamicToolbox();
			}
		}

		/// <summary>
		/// Creates a list of <see cref="ModelingToolboxItem"/> instances for the DSL's extensions.
		/// </summary>
		/// <returns>A list of instances of <see cref="ModelingToolboxItem"/> to add to the Toolbox.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Interactive function called from unknown contexts.")]
		protected override IList<ModelingToolboxItem> CreateToolboxItems()
		{
			TagParseLanguageToolboxHelper helper = new TagParseLanguageToolboxHelper(this);
			try
			{
				return helper.CreateToolboxItems();
			}
			catch (Exception e)
			{
				Debug.Fail("Exception thrown during toolbox item creation.  This may result in Package Load Failure:\r\n\r\n" + e);
				throw;
			}
		}
		#endregion
	}
	#endregion // TagParseLanguagePackageBase class

	#region TagParseLanguagePackage class
	[ProvideMenuResource("1000.ctmenu", 1)]
	[ProvideLoadKey("Standard", "1.0.0.0", "RalvoLin", "Example Software Vendor", 1)]
	[ProvideToolboxItems(1)]
	// Register directive processor
	[ProvideDirectiveProcessor(typeof(RalvoLin.TagParseLanguage.TagParseLanguageDirectiveProcessor), "TagParseLanguageDirectiveProcessor", "A directive processor that provides access to TagParseLanguage files")]
	// Register the code generator for tag parse files
	[ProvideCodeGenerator(typeof(Ralvolin.TagParseLanguage.CodeGenerator), "TclFileCodeGenerator", "Generates tag parsers", true, ProjectSystem = "{fae04ec1-301f-11d3-bf4b-00c04f79efbc}")]
	[System.Runtime.InteropServices.Guid(Constants.TagParseLanguagePackageId)]
	internal sealed class TagParseLanguagePackage : TagParseLanguagePackageBase
	{
	}
	#endregion
}

namespace Ralvolin.TagParseLanguage
{
	internal sealed class TagParseLanguagePackage
	{
	}
}
