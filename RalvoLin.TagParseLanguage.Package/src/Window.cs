using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// Tag Parse Language ToolWindow host for the explorer.
	/// </summary>
	internal abstract class TagParseLanguageExplorerToolWindowBase : ModelExplorerToolWindow
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TagParseLanguageExplorerToolWindow"/> class.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		protected TagParseLanguageExplorerToolWindowBase(IServiceProvider serviceProvider)
			:
			base(serviceProvider)
		{
		}
		/// <summary>
		/// Gets the window title for the explorer window
		/// </summary>
		/// <value>A string containing the window title</value>
		public override string WindowTitle
		{
			get
			{
				return TagParseLanguageDomainModel.SingletonResourceManager.GetString("ModelExplorerTitle");
			}
		}
		/// <summary>
		/// Overriden to supply the value for the BitmapResource.
		/// </summary>
		protected override int BitmapResource
		{
			get
			{
				return 104;
			}
		}
		/// <summary>
		/// Overriden to supply the value for the BitmapIndex.
		/// </summary>
		protected override int BitmapIndex
		{
			get
			{
				return 0;
			}
		}
		/// <summary>
		/// Creates an instance of an appropriate element tree for display in the window.
		/// </summary>
		/// <returns>A model element tree instance.</returns>
		protected override ModelExplorerTreeContainer CreateTreeContainer()
		{
			return new TagParseLanguageExplorer(this);
		}

		/// <summary>
		///  Called when selection has been changed in the Model Explorer. The ModelExplorerToolWindow call its OnSelectionChanged(EventArgs e).
		///  The default implementation is to update the current selected element in the selection helper service provided by Microsoft DSL.
		///  </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (TagParseLanguageHelpKeywordHelper.Instance != null)
            {
                ModelElement modelElement = this.PrimarySelection as ModelElement;
                if (modelElement != null)
                {
                    string helpkeyword = TagParseLanguageHelpKeywordHelper.Instance.GetHelpKeyword(modelElement);
                    if (!string.IsNullOrEmpty(helpkeyword) && this.SelectionHelpService != null)
                    {
                        this.SelectionHelpService.AddContextAttribute(string.Empty, helpkeyword, HelpKeywordType.F1Keyword);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tag Parse Language ToolWindow host for the explorer.
    /// </summary>
    [System.Runtime.InteropServices.Guid(Constants.TagParseLanguageModelExplorerToolWindowId)]
	internal class TagParseLanguageExplorerToolWindow : TagParseLanguageExplorerToolWindowBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TagParseLanguageExplorerToolWindow"/> class.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		public TagParseLanguageExplorerToolWindow(IServiceProvider serviceProvider)
			:
			base(serviceProvider)
		{
		}
	}

}
