using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// The base class for the CommandSet defined for this
	/// domain specific language.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Generated code.")]
	internal abstract class TagParseLanguageCommandSetBase: CommandSet
	{
		#region Constructor
		/// <summary>
		/// TagParseLanguageCommandSetBase constructor
		/// </summary>
		protected TagParseLanguageCommandSetBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
		#endregion // Constructor

		#region CommandSet Overrides
		/// <summary>
        /// Gets the set of menu commands supported by the command set.
        /// </summary>
        protected override IList<MenuCommand> GetMenuCommands()
        {
            IList<MenuCommand> commandList = base.GetMenuCommands();
			
			// Add the tool window handler
		    MenuCommand newCommand = new CommandContextBoundMenuCommand(
			    ServiceProvider,
			    new EventHandler(OnMenuViewModelExplorer),
				Constants.ViewTagParseLanguageExplorerCommand,
				new Guid[] { typeof(TagParseLanguageEditorFactory).GUID });
		    commandList.Add(newCommand);
			// Validate
			newCommand = new DynamicStatusMenuCommand(
				new EventHandler(OnStatusValidateModel),
				new EventHandler(OnMenuValidateModel),
				CommonModelingCommands.ValidateModel);
			commandList.Add(newCommand);
			// Local revalidation
			newCommand = new DynamicStatusMenuCommand(
				new EventHandler(OnStatusValidate),
				new EventHandler(OnMenuValidate),
				CommonModelingCommands.Validate);
			commandList.Add(newCommand);
			return commandList;
		}
		#endregion // CommandSet Overrides
		/// <summary>
		/// Shows the model explorer tool window.
		/// </summary>
        internal virtual void OnMenuViewModelExplorer(object sender, EventArgs e)
        {          		
			TagParseLanguageExplorerToolWindow toolWindow = TagParseLanguageExplorerToolWindow;
			if (toolWindow != null)
			{
				toolWindow.Show();
			}
        }		
		/// <summary>
		/// Enable validation of the overall model.
		/// </summary>
		internal virtual void OnStatusValidateModel(object sender, EventArgs e)
		{
			MenuCommand command = sender as MenuCommand;
			command.Visible = command.Enabled = true;
		}
		/// <summary>
		/// Manually validate the full model. A full model validation may have already
		/// happened automatically based on the option value, but it won't hurt
		/// to do it again. If the user has manually disabled validation, then
		/// this is good.
		/// </summary>
		/// <param name="sender">Sending menu command</param>
		/// <param name="e">Event arguments</param>
		internal virtual void OnMenuValidateModel(object sender, EventArgs e)
		{
			if (CurrentTagParseLanguageDocData != null && CurrentTagParseLanguageDocData.Store != null)
			{
				CurrentTagParseLanguageDocData.ValidationController.Validate(CurrentTagParseLanguageDocData.Store, ValidationCategories.Menu);
			}
		}
		/// <summary>
		/// Enable validation of the current selection if it contains
		/// an element that can be validated.
		/// </summary>
		internal virtual void OnStatusValidate(object sender, EventArgs e)
		{
			MenuCommand command = sender as MenuCommand;
			command.Enabled = command.Visible = false;
			foreach (object selectedObject in CurrentSelection)
			{
				ModelElement validationTarget = GetValidationTarget(selectedObject);
				if (validationTarget != null)
				{
					command.Enabled = command.Visible = true;
					break;
				}
			}
		}
		/// <summary>
		/// Validate the selected elements together with all elements
		/// embedded beneath them.
		/// </summary>
		/// <param name="sender">Sending menu command</param>
		/// <param name="e">Event arguments</param>
		internal virtual void OnMenuValidate(object sender, EventArgs e)
		{
			if (CurrentTagParseLanguageDocData != null && CurrentTagParseLanguageDocData.Store != null)
			{
				List<ModelElement> elementList = new List<ModelElement>();
				DepthFirstElementWalker elementWalker = new DepthFirstElementWalker(new ValidateCommandVisitor(elementList), new EmbeddingVisitorFilter(), true);
				foreach (object selectedObject in CurrentSelection)
				{
					ModelElement validationTarget = GetValidationTarget(selectedObject);
					if (validationTarget != null && !elementList.Contains(validationTarget))
					{
						elementWalker.DoTraverse(validationTarget);
					}
				}
				CurrentTagParseLanguageDocData.ValidationController.Validate(elementList, ValidationCategories.Menu);
			}
		}
		/// <summary>
		/// Helper function to retrieve the validation target from a selected object
		/// </summary>
		/// <param name="selectedObject">The current selected object.</param>
		/// <returns>ModelElement that was selected, or the subject of the
		/// selected Presentation object.</returns>
		private static ModelElement GetValidationTarget(object selectedObject)
		{
			ModelElement validationTarget = null;
			PresentationElement presentation = selectedObject as PresentationElement;
			if (presentation != null)
			{
				if (presentation.Subject != null)
				{
					validationTarget = presentation.Subject;
				}
			}
			else
			{
				validationTarget = (selectedObject as ModelElement);
			}
			return validationTarget;
		}
		/// <summary>
		/// IElementVisitor instance passed to the Walker
		/// </summary>
		private sealed class ValidateCommandVisitor : IElementVisitor
		{
			private IList<ModelElement> validationList;
			public ValidateCommandVisitor(IList<ModelElement> elementList)
			{
				validationList = elementList;
			}
			#region IElementVisitor Implementation
			/// <summary>
			/// Implements <see cref="IElementVisitor.StartTraverse"/>. Nothing to do on arrival.
			/// </summary>
			public void StartTraverse(ElementWalker walker)
			{
			}
			/// <summary>
			/// Implements <see cref="IElementVisitor.EndTraverse"/>. Nothing to do on exit.
			/// </summary>
			public void EndTraverse(ElementWalker walker)
			{
			}
			/// <summary>
			/// Implements <see cref="IElementVisitor.Visit"/>. Adds
			/// element to the validation list.
			/// </summary>
			/// <param name="walker">The associated walker.</param>
			/// <param name="element">Element to process</param>
			/// <returns>true to continue traversal.</returns>
			public bool Visit(ElementWalker walker, ModelElement element)
			{
				validationList.Add(element);
				return true;
			}
			#endregion // IElementVisitor Implementation
		}
		#region Menu Helpers
		/// <summary>
		/// Retrieves the current <see cref="TagParseLanguageDocData"/>. Use to retrieve the current TagParseLanguage element.
		/// </summary>
		protected TagParseLanguageDocData CurrentTagParseLanguageDocData
		{
			get
			{
				return MonitorSelection.CurrentDocument as TagParseLanguageDocData;
			}
		}
		/// <summary>
		/// Retrieves the current <see cref="TagParseLanguageDocView"/>.
		/// </summary>
		protected TagParseLanguageDocView CurrentTagParseLanguageDocView
		{
			get
			{
				return MonitorSelection.CurrentDocumentView as TagParseLanguageDocView;
			}
		}
		/// <summary>
		/// Returns the TagParseLanguageExplorerToolWindow.
		/// </summary>
		protected TagParseLanguageExplorerToolWindow TagParseLanguageExplorerToolWindow
		{
			get
			{
				TagParseLanguageExplorerToolWindow toolWindow = null;
				ModelingPackage package = ServiceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Package)) as ModelingPackage;
				if (package != null)
				{
					toolWindow = package.GetToolWindow(typeof(TagParseLanguageExplorerToolWindow), true) as TagParseLanguageExplorerToolWindow;
				}
				return toolWindow;
			}
		}
		/// <summary>
		/// Returns the selected component of the explorer tool window.
		/// </summary>
		protected object ExplorerSelection
		{
			get
			{
				object selObj = null;
				TagParseLanguageExplorerToolWindow toolWindow = TagParseLanguageExplorerToolWindow;
				if (toolWindow != null)
				{
					foreach (object selComp in toolWindow.GetSelectedComponents())
					{
						selObj = selComp;
						break;
					}
				}
				return selObj;
			}
		}
		#endregion // Menu Helpers
	}
}
