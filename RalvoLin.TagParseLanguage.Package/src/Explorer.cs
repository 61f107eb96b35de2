using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// Element tree for Tag Parse Language.
	/// </summary>
	internal abstract class TagParseLanguageExplorerBase : ModelExplorerTreeContainer
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		protected TagParseLanguageExplorerBase(IServiceProvider serviceProvider)
			:
			base(serviceProvider)
		{
		}

		protected override IElementVisitor CreateElementVisitor()
		{
			return new ExplorerElementVisitor(this);
		}

		/// <summary>
		///  Overriden to supply the command id for the context menu
		///  </summary>
		protected override System.ComponentModel.Design.CommandID ContextMenuCommandId
		{
			get
			{
				return Constants.TagParseLanguageExplorerMenu;
			}
		}

		/// <summary>
		/// Supplies the model element id of the root element of this explorer.
		/// </summary>
		protected override Guid RootElementDomainClassId
		{
			get
			{
				return RalvoLin.TagParseLanguage.TagParse.DomainClassId;
			}
		}

	protected override System.Collections.IList FindRootElements(Microsoft.VisualStudio.Modeling.Store store)
	{
		return store.ElementDirectory.FindElements(this.RootElementDomainClassId);
	}	}

	/// <summary>
	/// Element tree for Tag Parse Language.
	/// </summary>
	internal class TagParseLanguageExplorer : TagParseLanguageExplorerBase
	{
		public TagParseLanguageExplorer(IServiceProvider serviceProvider)
			:
			base(serviceProvider)
		{
		}
	}
}
