namespace RalvoLin.TagParseLanguage
{
	using System;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling;


	/// <summary>
	/// FixUp Diagram Rule, which validates if a model element exists in a diagram and if not,
	///	then adds a shape for that element on all diagrams that present the parent of this model element.
	/// FixUp also verifies if the child relationship to existing parent still holds if the
	///	parent of a model element changes. FixUp then moves a shape to the right parent diagram based on
	///	the new parent of the underlying model element.
	/// </summary>
	[RuleOn(typeof(ParseMaster), FireTime=TimeToFire.TopLevelCommit, Priority=300020, InitiallyDisabled=true)]
	[RuleOn(typeof(ParseMasterReferencesDecoders), FireTime=TimeToFire.TopLevelCommit, Priority=300100, InitiallyDisabled=true)]
	[RuleOn(typeof(Decoder), FireTime=TimeToFire.TopLevelCommit, Priority=300020, InitiallyDisabled=true)]
	internal sealed class FixUpDiagram : AddRule
	{
		#region AddRules

		/// <summary>
		/// Rule called when a new element is added.
		/// </summary>
		/// <param name="e">ElementAddedEventArgs instance containing the event data.</param>
		public override void ElementAdded(ElementAddedEventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");
			// If the root model element has been deleted at this point, either we have incorrectly
			// scheduled this rule or the transaction associated with the root element deletion is
			// being rolled back. Either way, we have nothing to do in this rule.
			ModelElement root = e.ModelElement;
			if (root.IsDeleted)
				return;

			ModelElement parent=null;
			// This works for elementLink of a many to many relationship
			if (root is ElementLink) 
			{
				parent = FixUpDiagram.GetParentForRelationship((ElementLink)root);
			}
			else if (root is Decoder)
			{
				parent = FixUpDiagram.GetParentForDecoder((Decoder)root);
			}
			else if (root is ParseMaster) 
			{
				parent = FixUpDiagram.GetParentForParseMaster((ParseMaster)root);
			}

			if (parent != null)
			{
				Diagram.FixUpDiagram(parent, root);
			}
		
		}

		#endregion //AddRules

		#region Helper methods

		/// <summary>
		/// Method to get the parent element for root element classes of type ParseMaster.
		/// Should such a parent exist, the element is placed on the diagrams of that parent.
		/// </summary>
		/// <param name="root">ParseMaster</param>
		/// <returns>TagParse</returns>
		public static TagParse GetParentForParseMaster(ParseMaster root)
		{
			// Each ParseMaster has a reference to it's container at most once, at any
			// given moment.
			TagParse parent = root.TagParse;
			if (parent == null)
				return null;
			return parent;
		}
		/// <summary>
		/// Method to get the parent element for root element classes of type Decoder.
		/// Should such a parent exist, the element is placed on the diagrams of that parent.
		/// </summary>
		/// <param name="root">Decoder</param>
		/// <returns>TagParse</returns>
		public static TagParse GetParentForDecoder(Decoder root)
		{
			// Each Decoder has a reference to it's container at most once, at any
			// given moment.
			TagParse parent = root.TagParse;
			if (parent == null)
				return null;
			return parent;
		}
		/// <summary>
		/// Method to get the parent for a relationship type of element link.
		/// </summary>
		/// <param name="elementLink">Element Link</param>
		/// <returns>Parent of the type ModelElement</returns>
		static private ModelElement GetParentForRelationship(ElementLink elementLink)
		{
			// Sources and targets of relationship.
			ReadOnlyCollection<ModelElement> linkedElements = elementLink.LinkedElements;
			if (linkedElements.Count != 2)
				return null;

			// Find the presentation element in the inheritance diagram for both the
			// connection source and destination and check if they share the same parent.
			ShapeElement sourceShape = linkedElements[0] as ShapeElement;
			ShapeElement targetShape = linkedElements[1] as ShapeElement;
			
			// Go from the element to the PresentationElements representing the elements in a diagram
			// and exit when one is found
			if (sourceShape == null)
			{
				foreach (PresentationElement presentationElement in PresentationViewsSubject.GetPresentation(linkedElements[0]))
				{
					ShapeElement shapeElement = presentationElement as ShapeElement;
					if (shapeElement != null)
					{
						sourceShape = shapeElement;
						break;
					}
				}
			}
			if (targetShape == null)
			{
				foreach (PresentationElement presentationElement in PresentationViewsSubject.GetPresentation(linkedElements[1]))
				{
					ShapeElement shapeElement = presentationElement as ShapeElement;
					if (shapeElement != null)
					{
						targetShape = shapeElement;
						break;
					}
				}
			}
			if (sourceShape == null || targetShape == null)
			{
				Debug.Fail("Unable to find source and/or target shape for view fixup.");
				return null;
			}
			
			// Go from shape element to parent shape until one is found where both
			// elements share the same parent.

			ShapeElement parentShape = sourceShape.ParentShape;
			ShapeElement targetParentShape = targetShape.ParentShape;
			while (parentShape != targetParentShape && parentShape != null)
			{
				ShapeElement oldParent = targetParentShape;
				while (parentShape != oldParent && oldParent != null)
				{
					oldParent = oldParent.ParentShape;
				}

				if (parentShape == oldParent)
				{
					break;
				}

				parentShape = parentShape.ParentShape;
			}

			// Go from parentShapeElement to parent shape until one is located that is a Diagram or a SwimlaneShape.
			while (parentShape != null)
			{
				if (parentShape is Diagram || parentShape is SwimlaneShape) 
				{
					break;
				}
				parentShape = parentShape.ParentShape;
			}

			Debug.Assert(parentShape != null && parentShape.ModelElement != null, "Unable to find common parent for view fixup.");
			return parentShape.ModelElement;
		}
		#endregion //Helper methods
	}
}
