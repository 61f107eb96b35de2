// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Design): the resource
// attributes that name display texts, and the toolbox item that carries an element prototype.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.VisualStudio.Modeling.Design
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum)]
	public sealed class DisplayNameResourceAttribute : Attribute
	{
		public DisplayNameResourceAttribute(string resourceId, Type resourceType, string resourceName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum)]
	public sealed class DescriptionResourceAttribute : Attribute
	{
		public DescriptionResourceAttribute(string resourceId, Type resourceType, string resourceName)
		{
		}
	}

	/// <summary>A toolbox item; dropping it on a diagram merges its prototype, or starts its connect tool.</summary>
	public class ModelingToolboxItem
	{
		public ModelingToolboxItem(string id, int position, string displayName, Bitmap bitmap, string tabNameId, string tabName, string helpKeyword, string tooltip, ElementGroupPrototype prototype, ToolboxItemFilterAttribute[] filters)
		{
			Id = id;
			DisplayName = displayName;
			Prototype = prototype;
			Filters = filters;
		}

		public string Id { get; }
		public string DisplayName { get; }
		public ElementGroupPrototype Prototype { get; }
		public ToolboxItemFilterAttribute[] Filters { get; }
	}
}
