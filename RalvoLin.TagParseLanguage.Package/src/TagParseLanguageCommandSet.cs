using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// The command set defined for this domain specific language.
	/// </summary>
	/// <remarks>This uses the TagParseLanguageCommandSetBase code created by 
	/// the frameworks.
	/// </remarks>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	internal class TagParseLanguageCommandSet : TagParseLanguageCommandSetBase
	{
		#region Constructor
		/// <summary>
		/// TagParseLanguageCommandSet constructor
		/// </summary>
		public TagParseLanguageCommandSet(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
		#endregion // Constructor
	}
}
