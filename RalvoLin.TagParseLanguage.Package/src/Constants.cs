/*
 * Holds the string constants and menu command IDs shared by the Tag Parse Language package, its
 * views and its tool windows. Each command ID pairs the one command set GUID with a numeric id.
 */
using System.ComponentModel.Design;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// Constants and commands for Tag Parse Language
	/// </summary>
	internal static class Constants
	{
		#region Constants
		/// <summary>
		/// Has no leading dot, unlike DefaultDiagramExtension and the ".tpl2" used by
		/// CodeGenerator.
		/// </summary>
		public const string DesignerFileExtension = "tpl2";
		public const string ProductName = "RalvoLin";
		public const string CompanyName = "Sample Tools Ltd";
		public const string ProductVersion = "1.0.0.0";
		public const string TagParseLanguagePackageId = "6820c7c3-6253-466f-b44e-90a8b7edeb02";
		public const string TagParseLanguageEditorFactoryId = "dee20f4b-045c-420e-9e35-5331663865aa";
		public const string DefaultDiagramExtension = ".diagram";
		// Guid of the tool window containing the model explorer.
		public const string TagParseLanguageModelExplorerToolWindowId = "87d171ed-abe1-4b4d-afa1-cf329d20b92e";
		/// <summary>
		/// GUID string without braces, parsed into a Guid for each CommandID below; its ids must
		/// stay distinct within this set.
		/// </summary>
		public const string TagParseLanguageCommandSetId = "a0e68c19-eb85-487d-b0df-1b1a5cdcfc21";
		#endregion
		#region Constant 
		/// <summary>
		///  Command ID definitions for Tag Parser Language.
		/// </summary>
		#region CommandIDs
		public static readonly CommandID TagParseLanguageDiagramMenu = new CommandID(new System.Guid(TagParseLanguageCommandSetId), 0x10000);
		/// <summary>
		/// Context menu for the model explorer tree, next to the diagram menu at 0x10000.
		/// </summary>
		public static readonly CommandID TagParseLanguageExplorerMenu = new CommandID(new System.Guid(TagParseLanguageCommandSetId), 0x10001);
		/// <summary>
		/// Command that shows the explorer tool window, in the same command set as the two menus.
		/// </summary>
		public static readonly CommandID ViewTagParseLanguageExplorerCommand = new CommandID(new System.Guid(TagParseLanguageCommandSetId), 0x1);
		#endregion
		#endregion
	}
}
