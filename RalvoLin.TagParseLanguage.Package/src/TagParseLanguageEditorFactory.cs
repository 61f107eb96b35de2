using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Modeling.Shell;

namespace RalvoLin.TagParseLanguage
{
	#region TagParseLanguageEditorFactoryBase
	/// <summary>
	/// An Editor factory implementation for the TagParseLanguageEditorFactory
	/// </summary>
	internal abstract class TagParseLanguageEditorFactoryBase : ModelingEditorFactory
	{
		/// <summary>
		/// TagParseLanguage editor factory constructor
		/// </summary>
		protected TagParseLanguageEditorFactoryBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
		#region ModelingEditorFactory Overrides
		/// <summary>
		/// Creates the DocData instance to be used for TagParseLanguageDocView
		/// </summary>
		protected override ModelingDocData CreateDocData(string fileName, Microsoft.VisualStudio.Shell.Interop.IVsHierarchy hierarchy, uint itemId)
		{
			return new TagParseLanguageDocData(ServiceProvider, typeof(TagParseLanguageEditorFactory).GUID);
		}
		/// <summary>
		/// Creates the DocView instance to be used for TagParseLanguageDocView
		/// </summary>
		protected override ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption)
		{
			editorCaption = string.Empty;
			return new TagParseLanguageDocView(docData, ServiceProvider);
		}
		#endregion
	}
	#endregion // TagParseLanguageEditorFactoryBase

	#region TagParseLanguageEditorFactory class
	/// <summary>
	/// The EditorFactory implementation for the TagParseLanguageEditorFactory
	/// </summary>
	// The following Guid is used to register EditorFactory with the shell
	[Guid(Constants.TagParseLanguageEditorFactoryId)]
	internal class TagParseLanguageEditorFactory : TagParseLanguageEditorFactoryBase
	{
		/// <summary>TagParseLanguage editor factory constructor</summary>
		public TagParseLanguageEditorFactory(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
	}
	#endregion // TagParseLanguageEditorFactory class
}
