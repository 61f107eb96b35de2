using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// Diagram document view for Tag Parse Language.
	/// </summary>
	internal abstract class TagParseLanguageDocViewBase : SingleDiagramDocView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TagParseLanguageDocView"/> class.
		/// </summary>
		/// <param name="docData">The document data associated with the view.</param>
		/// <param name="serviceProvider">The service provider.</param>
		protected TagParseLanguageDocViewBase(ModelingDocData docData, IServiceProvider serviceProvider)
			:base(docData, serviceProvider)
		{
		}

		/// <summary>
		/// Find the diagram and set a default show diagram size.
		/// </summary>
		protected override bool LoadView()
		{
			base.LoadView();

		System.Diagnostics.Debug.Assert(base.DocData.RootElement != null);
		if (base.DocData.RootElement != null)
		{
			System.Collections.ObjectModel.ReadOnlyCollection<TagParseLanguageDiagram> diagrams = base.DocData.Store.ElementDirectory.FindElements<TagParseLanguageDiagram>();
			if (diagrams.Count > 0)
			{
				System.Diagnostics.Debug.Assert(diagrams.Count == 1, "Found more than one diagram, using the first one found.");
				base.Diagram = diagrams[0];
			}
			else
			{
				return false;
			}
			return true;
		}
		else
		{
			return false;
		}
	}
	/// <summary>
	/// Override the DefaultToolboxTabName.
	/// </summary>
	protected override string DefaultToolboxTabName
	{
		get
		{
			return TagParseLanguageToolboxHelperBase.DefaultToolboxTabName;
		}
	}

	/// <summary>
	/// Overriden to specify the number of items initially displayed on the default toolbox tab.
	/// </summary>
	protected override int DefaultToolboxTabToolboxItemsCount
	{
		get
		{
			return TagParseLanguageToolboxHelperBase.DefaultToolboxTabToolboxItemsCount;
		}
	}

	/// <summary>
	/// Overriden to supply the command id for the context menu
	/// </summary>
	protected override System.ComponentModel.Design.CommandID ContextMenuId
	{
		get
		{
			return Constants.TagParseLanguageDiagramMenu;
		}
	}


		/// <summary>
		///  Called when designer selection or primary selection has been changed in the ModelingDocView. The ModelingDocView call its OnSelectionChanged(EventArgs e).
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
					string modelElementHelpKeyword = TagParseLanguageHelpKeywordHelper.Instance.GetHelpKeyword(modelElement);
					PresentationElement presentationElement = this.PrimarySelection as PresentationElement;
					if (presentationElement != null)
					{
						modelElement = presentationElement.ModelElement;
						if (modelElement != null)
						{
							string presentationElementHelpKeyword = TagParseLanguageHelpKeywordHelper.Instance.GetHelpKeyword(modelElement);
							if (string.IsNullOrEmpty(modelElementHelpKeyword))
							{
								modelElementHelpKeyword = presentationElementHelpKeyword;
							}
							else if (!string.IsNullOrEmpty(presentationElementHelpKeyword) && this.SelectionHelpService != null)
							{
								this.SelectionHelpService.AddContextAttribute(string.Empty, presentationElementHelpKeyword, HelpKeywordType.GeneralKeyword);
							}
						}
					}
					if (!string.IsNullOrEmpty(modelElementHelpKeyword) && this.SelectionHelpService != null)
					{
						this.SelectionHelpService.AddContextAttribute(string.Empty, modelElementHelpKeyword, HelpKeywordType.F1Keyword);
					}
				}
			}
		}
	}

	/// <summary>
	/// Diagram document view for Tag Parse Language.
	/// </summary>
	internal class TagParseLanguageDocView : TagParseLanguageDocViewBase
	{
		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="docData">The document data associated with the view.</param>
		/// <param name="serviceProvider">The service provider.</param>
		public TagParseLanguageDocView(ModelingDocData docData, IServiceProvider serviceProvider):
			base(docData, serviceProvider)
		{
		}
	}
}
