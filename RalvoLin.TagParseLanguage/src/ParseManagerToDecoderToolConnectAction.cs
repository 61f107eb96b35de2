/*
 * Provides the right-click Connect gesture that links a parse manager shape to a decoder shape on
 * the diagram. While the mouse hovers, GetCursor hit-tests the shape under it and asks the single
 * cached connection type whether that shape may start a link, showing the No cursor when it may
 * not. The nested connection type turns both shapes into model elements, using the parent in place
 * of compartments and forwarding swimlanes, and hands the checks and the final link creation to
 * ParseMasterReferencesDecodersBuilder. The base ConnectAction gets that type through
 * GetConnectionTypes and calls its CanCreateConnection and CreateConnection methods.
 */
namespace RalvoLin.TagParseLanguage
{
	using System;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
	/// <para>Implements the right-click Connect action.</para>
	/// <para>The right-click Connect action can be used to connect:</para>
	/// <para>A ParseManager to a  by the ParseManagerToDecoderToolConnectionType.</para>
	/// </summary>
	internal class ParseManagerToDecoderToolConnectAction : ConnectAction
	{
		#region Private Fields
		/// <summary>
		/// The ConnectionTypes handled by this Connect action.
		/// </summary>
		private ConnectionType[] connectionTypes;
		#endregion // Private Fields

		#region Constructors
		/// <summary>
		/// Creates a ParseManagerToDecoderToolConnectAction.
		/// </summary>
		/// <param name="diagram">The Diagram that we will use to do hit-testing.</param>
		public ParseManagerToDecoderToolConnectAction(Diagram diagram) :
			base(diagram, true)
		{
		}
		#endregion // Constructors

		#region Public Properties
		/// <summary>
		/// <para>Gets the appropriate cursor for the given state of the mouse</para>
		/// </summary>
		/// <param name="currentCursor">The cursor that would be returned by
		/// Diagram.GetCursor() if this method returns null. Return this cursor,
		/// or null to defer to Diagram.GetCursor().</param>
		/// <param name="diagramClientView">The DiagramClientView displaying
		/// this Diagram</param>
		/// <param name="mousePosition">The location of the mouse at the time
		/// of the request for the cursor.</param>
		public override Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
		{
			// A null MouseDownHitShape means no button has been pressed on a shape yet, so the
			// user is only hovering; once a drag is under way the base class alone picks the
			// cursor. When the proposed cursor is already No, the hover check is skipped and the
			// base class decides.
			if (MouseDownHitShape == null && currentCursor != Cursors.No)
			{
				// <summary>We're currently hovering, so give some feedback to the user.</summary>
				DiagramHitTestInfo hitInfo = new DiagramHitTestInfo(diagramClientView);
				// Fills hitInfo with what lies under the mouse at this diagram position; its
				// HitDiagramItem then names the hovered shape.
				Diagram.DoHitTest(mousePosition, hitInfo);
				// The hovered shape is the candidate source of the link. It may be a compartment
				// or a swimlane, which CanCreateConnection replaces with its parent before
				// checking.
				ShapeElement hitShape = hitInfo.HitDiagramItem.Shape;
				// Index 0 is always valid because GetConnectionTypes ignores its arguments and
				// returns the same one-element array. A null target asks only whether the shape
				// can begin a link, not whether it can join a particular target.
				ConnectionType connectionType = GetConnectionTypes(hitShape, null)[0];
				// Needed only to satisfy the ref parameter. CanCreateConnection never assigns it,
				// and this method does not read it afterwards.
				string warning = string.Empty;
            
				// <summary>Check whether the hit shape can be the source of the new link.</summary>
				if (!connectionType.CanCreateConnection(hitShape, null, ref warning))
				{
					//just return a no-cursor since the information (error message) is transmitted in other ways
					//like coloring of the target shape to red as we are over some point
					return Cursors.No;
				}
			}
			// Reached when the hovered shape may be a source, when a drag is in progress, or when
			// the cursor is already No; in each case the base class chooses the cursor.
			return base.GetCursor(currentCursor, diagramClientView, mousePosition);
		}

		/// <summary>
		/// Gets the ConnectionTypes that are possible from this source and target pair
		/// </summary>
		/// <param name="sourceShapeElement">The source ShapeElement</param>
		/// <param name="targetShapeElement">The target ShapeElement</param>
		protected override ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			// The array is built on the first call and cached in the field. Every later call,
			// whatever the source and target, returns the same array holding the same connection
			// type instance.
			if (connectionTypes == null)
			{
				connectionTypes = new ConnectionType[]
				{
					new ParseManagerToDecoderToolConnectionType(),
				};
			}
			return connectionTypes;
		}
		#endregion // Public Properties

		#region Nested Types
		/// <summary>
		/// <para>The connection type for the right-click Connect action.</para>
		/// </summary>
		private class ParseManagerToDecoderToolConnectionTypeBase : ConnectionType
		{
			#region Constructors
			/// <summary>
			/// Base constructor for a ParseManagerToDecoderToolConnectionType.
			/// </summary>
			protected ParseManagerToDecoderToolConnectionTypeBase()
			{
			}
			#endregion // Constructors

			#region Helper functions
			/// <summary>
			/// <para>Removes shapes that should not be considered in the
			/// shape hierarchy, instead their parent should be returned</para>
			/// <para>Some shapes like compartment shapes and swimline shapes
			/// of drag drop forwarding swimlanes should not be considered as
			/// an element when connecting two shapes. So we consider their
			/// parents instead of considering them</para>
			/// </summary>
			/// <param name="shape">The shape to check for hierarchy removal</param>
			private static ShapeElement RemovePassThroughShapes(ShapeElement shape)
			{
				// A compartment is never a link end on its own, so a click on a compartment counts
				// as a click on the shape that contains it.
				if (shape is Compartment)
				{
					// <summary>For compartments we want the parent element</summary>
					return shape.ParentShape;
				}
				else
				{
					// Only swimlanes with ForwardDragDropToParent set are replaced by their
					// parent; other swimlanes remain valid link ends.
					SwimlaneShape swimlane = shape as SwimlaneShape;
					if (swimlane != null && swimlane.ForwardDragDropToParent)
					{
						// <summary>
						// We want the parent for swimlane shapes that is using DragDrop
						// forwarding mechanism to let their parent control drag(forwarding)
						// </summary>
						return shape.ParentShape;
					}
				}
				// Any other shape comes back unchanged. Only one level is removed: a compartment
				// inside a forwarding swimlane maps to the swimlane, not to the swimlane's parent.
				return shape;
			}
			#endregion // Helper functions

			#region ConnectionType implementation
			/// <summary>
			/// <para>Determines whether we can create a connection when the ParseManager shape is clicked</para>
			/// </summary>
			/// <param name="sourceShapeElement">The shape to be checked, null if not hit</param>
			/// <param name="targetShapeElement">The return warning message when new link can not be created</param>
			/// <returns>True if the connection was successful.</returns>
			public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
			{
				// The source is required here, while the target may be null.
				if (sourceShapeElement == null) throw new ArgumentNullException("sourceShapeElement");
				// Pass-through shapes are removed before the model element is read, so the checks
				// run against the parent shape's element.
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				ModelElement sourceModelElement = sourceShapeElement.ModelElement;
				// A shape with no model element is passed as itself, which compiles because
				// ShapeElement derives from ModelElement; the builder then judges that element
				// like any other.
				if (sourceModelElement == null) sourceModelElement = sourceShapeElement;
				// A null target comes from the hover check in GetCursor and asks only whether the
				// source can begin a link. A non-null target asks about the whole pair.
				if (targetShapeElement == null)
				{
					// Check whether the source can be connected to anything
					return ParseMasterReferencesDecodersBuilder.CanAcceptSource(sourceModelElement);
				}
				else
				{
					// The target gets the same reduction and fallback as the source, so both ends
					// are judged by the same rules.
					targetShapeElement = RemovePassThroughShapes(targetShapeElement);
					ModelElement targetModelElement = targetShapeElement.ModelElement;
					if (targetModelElement == null) targetModelElement = targetShapeElement;
					return ParseMasterReferencesDecodersBuilder.CanAcceptSourceAndTarget(sourceModelElement, targetModelElement);
				}
			}

			/// <summary>
			/// <para>Determines whether the source and target can potentially
			/// be connected by this ConnectionType.</para>
			/// </summary>
			/// <param name="sourceShapeElement">The shape that we want to
			/// make the source of the new link.</param>
			/// <param name="targetShapeElement">The shape that we want to
			/// make the target of the new link - usually one of the shape's
			/// ancestors.</param>
			/// <returns>True if the connection is valid.</returns>
			public override bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
			{
				// <summary>This action ignores this method so we don't bother implementing it.</summary>
				// <returns>Always returns true.</returns>
				return true;
			}

			/// <summary>
			/// <para>Creates a Connection between the given source and target element.</para>
			/// </summary>
			/// <param name="sourceShapeElement">The source ShapeElement</param>
			/// <param name="targetShapeElement">The target ShapeElement</param>
			/// <param name="paintFeedbackArgs">A PaintFeedbackArgs object that contains information we need to paint the feedback.</param>
			public override void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
			{
				// Unlike CanCreateConnection, both ends must be present here, because a link needs
				// a source and a target.
				if (sourceShapeElement == null) throw new ArgumentNullException("sourceShapeElement");
				if (targetShapeElement == null) throw new ArgumentNullException("targetShapeElement");
				// Both ends are reduced exactly as in CanCreateConnection, so the elements
				// connected are the same ones that were checked.
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				targetShapeElement = RemovePassThroughShapes(targetShapeElement);
				ModelElement sourceModelElement = sourceShapeElement.ModelElement;
				if (sourceModelElement == null) sourceModelElement = sourceShapeElement;
				ModelElement targetModelElement = targetShapeElement.ModelElement;
				if (targetModelElement == null) targetModelElement = targetShapeElement;
				// The builder creates the model-level link between the two elements. This method
				// makes no diagram shape of its own.
				ParseMasterReferencesDecodersBuilder.Connect(sourceModelElement, targetModelElement);
			}
			#endregion // ConnectionType implementation
		}

		/// <summary>
		/// <para>The connection type for the right-click Connect action.</para>
		/// </summary>
		private class ParseManagerToDecoderToolConnectionType : ParseManagerToDecoderToolConnectionTypeBase
		{
			#region Constructors
			/// <summary>
			/// Creates a ParseManagerToDecoderToolConnectionType.
			/// </summary>
			public ParseManagerToDecoderToolConnectionType()
			{
			}
			#endregion // Constructors
		}
		#endregion // Nested Types
	}
}
