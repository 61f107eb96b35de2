namespace RalvoLin.TagParseLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Drawing.Drawing2D;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// Diagram TagParseLanguageDiagram.
	/// </summary>
	[CLSCompliant(true)]
	[DisplayNameResource("RalvoLin.TagParseLanguage.TagParseLanguageDiagram.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("RalvoLin.TagParseLanguage.TagParseLanguageDiagram.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("a349607b-22d1-4e02-a44d-5493c4c5d5e9")]
	public class TagParseLanguageDiagram : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region Fields

		private static StyleSet classStyleSet;
		private static IList<ShapeField> shapeFields;
		private ParseManagerToDecoderToolConnectAction parseManagerToDecoderToolConnectAction;

		/// <summary>
		/// Toolbox filters that enable the tools of this diagram.
		/// </summary>
		private static ToolboxItemFilterAttribute[] toolboxFilters = new ToolboxItemFilterAttribute[] { new ToolboxItemFilterAttribute(TagParseLanguageToolboxHelperBase.ToolboxFilterString, ToolboxItemFilterType.Require) };

		#endregion

		#region Constructor, domain class Id

		/// <summary>
		/// FYI only, not used at runtime. TagParseLanguageDiagram domain class id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xa349607b, 0x22d1, 0x4e02, 0xa4, 0x4d, 0x54, 0x93, 0xc4, 0xc5, 0xd5, 0xe9);
 
		/// <summary>
		/// TagParseLanguageDiagram Constructor.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="The diagram's Dispose method releases the reference (see Dispose(bool)).")]
		public TagParseLanguageDiagram(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(((store == null) ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// TagParseLanguageDiagram Constructor.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="The diagram's Dispose method releases the reference (see Dispose(bool)).")]
		public TagParseLanguageDiagram(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}


        #endregion //Constructor, domain class Id

		#region Customize appearance

		/// <summary>
		/// Returns the StyleSet associated with the diagram.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get 
			{
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		/// <summary>
		/// Return the cached shape fields collection.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// Returns the collection of ToolboxItemFilterAttributes to place on the
		/// GenericDiagram. These attributes are used to enable toolbox items
		/// when this diagram is active. For example, if the GenericDomainModel contains
		/// a Namespace, a placement tool will appear in the toolbox for the ActiveDiagram.
		/// If the user then places that shape onto the Namespace and then switches to another
		/// diagram, the tool will be disabled.
		/// </summary>
		public override System.Collections.ICollection TargetToolboxItemFilterAttributes 
		{
			get { 
				return toolboxFilters;
			}
		}

		/// <summary>
		/// Indicate that the diagram can automatically lay out newly added child shapes.
		/// </summary>
		public override bool ShouldAutoPlaceChildShapes
		{
			get { return true; }
		}

		/// <summary>
		/// Called when an element is added to the diagram. Returns true if a shape for this element should
		/// be automatically added to the diagram. For example, if a Blog is the subject element
		/// of this diagram and we wanted to automatically add all Posts to the diagram as PostShapes
		/// (perhaps as hints to the user on where to draw the relationships), we would conditionalize
		/// on element is Post.
		/// </summary>
		/// <param name="element">Element that was added</param>
		protected override bool ShouldAddShapeForElement(ModelElement element)
		{
			// By default, we only add shapes for RootElements. By returning true here we will automatically 
			// shapes for *all* elements added to the view. We can restrict the shapes being added by 
			// changing the type checks e.g. change to "element is Entity"
			return true ;
		}

		/// <summary>
		/// Called after a new child has been configured and added to the diagram.
		/// Uses the connectors "from" and "to" role to find the corresponding shapes.
		/// The base method cannot be used since connectors are not nested in the LinkedElements compartment.
		/// </summary>
		/// <param name="child"></param>
		/// <param name="createdDuringViewFixup"></param>
		protected override void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{						
			BinaryLinkShape linkShape = child as BinaryLinkShape;
			if (linkShape == null) // Not a link
			{
				base.OnChildConfiguring(child, createdDuringViewFixup);
			}
			else
			{
				NodeShape fromShape, toShape;
				GetSourceAndTargetForConnector(linkShape, out fromShape, out toShape);

				Debug.Assert(fromShape != null && toShape != null, "Unable to find source and target shapes for connector.");
				linkShape.Connect(fromShape, toShape);
			}
		}
		
		/// <summary>
		/// Get the from and target shape for the supplied connector shape 
		/// </summary>
		/// <param name="sourceShape">From shape</param>
		/// <param name="targetShape">Target shape</param>
		internal void GetSourceAndTargetForConnector(BinaryLinkShape connector, out NodeShape sourceShape, out NodeShape targetShape)
		{
			sourceShape = null;
			targetShape = null;

			if (sourceShape == null || targetShape == null)
			{
				NodeShape[] shapes = GetEndShapesForConnector(connector);
				if (sourceShape == null)
				{
					sourceShape = shapes[0];
				}

				if (targetShape == null)
				{
					targetShape = shapes[1];
				}
			}

		}
	
		/// <summary>
		/// Find the presentation pair of the end model pair of the link
		/// </summary>
		/// <param name="connector">The link shape</param>
		/// <returns>Array of pair presentations</returns>
		private NodeShape[] GetEndShapesForConnector(BinaryLinkShape connector)
		{
			// Locate the model elements being connected
			ElementLink elementLink = connector.ModelElement as ElementLink;
			NodeShape sourceModel = null;
			NodeShape targetModel = null;

			if (elementLink != null)
			{
				ReadOnlyCollection<ModelElement> linkedElements = elementLink.LinkedElements;
				if (linkedElements.Count == 2)
				{
					// Only shapes on this diagram are taken into account.
					Diagram thisDiagram = this.Diagram;
					foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(linkedElements[0]))
					{
						NodeShape ns = presentation as NodeShape;
						if (ns != null && ns.Diagram == thisDiagram)
						{
							sourceModel = ns;
							break;
						}
					}
					foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(linkedElements[1]))
					{
						NodeShape ns = presentation as NodeShape;
						if (ns != null && ns.Diagram == thisDiagram)
						{
							targetModel = ns;
							break;
						}
					}
				}
			}
			return new NodeShape[] { sourceModel, targetModel };
		}

		/// <summary>
		/// Creates the child shape for a particular element.
		/// Called from OnInitializeShapes(), and called when the diagram is fixed up in response
		/// to an element being rearranged.
		/// </summary>
		protected override ShapeElement CreateChildShape(ModelElement element)
		{
			if (element is ParseMaster)
			{
				ParseManagerShape shape = new ParseManagerShape(Partition);
				if (shape != null) shape.Size = shape.DefaultSize;
				return shape;
			}
			if (element is Decoder)
			{
				DecoderShape shape = new DecoderShape(Partition);
				if (shape != null) shape.Size = shape.DefaultSize;
				return shape;
			}
			if (element is ParseMasterReferencesDecoders)
			{
				return new DecoderConnector(Partition);
			}
			return base.CreateChildShape(element);
		}

		/// <summary>
		/// Initialize shape fields for the diagram
		/// </summary>
		/// <param name="shapeFields">List of shape fields to populate</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
		}

		#endregion

		#region Customize drag'n drop behavior

		/// <summary>
		/// OnViewMouseEnter method called by the associated DiagramClientView when the user moves the mouse pointer over the view.
		/// </summary>
		/// <param name="pointArgs">Point Event Args</param>
		public override void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
			if(pointArgs == null)
				throw new ArgumentNullException("pointArgs");
			
			// Received when the mouse enters this diagram
			// If the connect MouseAction is active then we need to set it to our custom handler for certain toolbox items
			DiagramView diagramView = ActiveDiagramView;
			if (diagramView != null)
			{
				MouseAction connectAction = null;
				// A custom action is required only if the active toolbox tool supports the filter string we 
				// want to support. Otherwise, we just return null and let the default action do its thing.
				if (diagramView.SelectedToolboxItemSupportsFilterString(TagParseLanguageToolboxHelperBase.ParseManagerToDecoderToolFilterString))
				{
					// We do not auto-create support for any removes on deactivation
					// since this action does not add shapes to the diagram
					if (parseManagerToDecoderToolConnectAction == null)
					{
						parseManagerToDecoderToolConnectAction = new ParseManagerToDecoderToolConnectAction(this);
						parseManagerToDecoderToolConnectAction.MouseActionDeactivated += new Microsoft.VisualStudio.Modeling.Diagrams.MouseAction.MouseActionDeactivatedEventHandler(OnConnectActionDeactivated);
					}
					connectAction = parseManagerToDecoderToolConnectAction;
				}
				else
				{
					connectAction = null;   // DefaultConnectAction
				}

				if (pointArgs.DiagramClientView.ActiveMouseAction != connectAction)
				{
					pointArgs.DiagramClientView.ActiveMouseAction = connectAction;
				}
			}
		}
		
		/// <summary>
		/// A handler class on connect action deactivated.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The e.</param>
		private void OnConnectActionDeactivated(object sender, DiagramEventArgs e)
		{
			// Reset the toolbox to the default selected tool
			DiagramView diagramView = ActiveDiagramView;
			if (diagramView != null && diagramView.Toolbox != null)
			{
				diagramView.Toolbox.SelectedToolboxItemUsed();
			}
		}


		#endregion

		#region Cleanup
		/// <summary>
		/// Principal clean up method. Called by the parititon when this diagram is removed.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if(disposing)
				{
					// First take care of type-specific segments
					if(parseManagerToDecoderToolConnectAction != null)
					{
						parseManagerToDecoderToolConnectAction.Dispose();
						parseManagerToDecoderToolConnectAction = null;
					}
				}
			}
			finally
			{
				// The guideline for Dispose(bool) suggests that it is called even if the derived type
				// does not override the method.
				base.Dispose(disposing);
			}
		}
		#endregion
	}
}
