// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Diagrams): diagrams as a
// model. Shapes are elements: PresentationViewsSubject links a shape to the element it presents,
// ParentShapeContainsNestedChildShapes nests shapes, bounds are an undoable domain property. Styles,
// fields, decorators and geometry are plain: nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	#region Geometry
	public struct PointD
	{
		public static readonly PointD Empty = new PointD(0, 0);

		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }
	}

	public struct SizeD
	{
		public SizeD(double width, double height)
		{
			Width = width;
			Height = height;
		}

		public double Width { get; set; }
		public double Height { get; set; }
	}

	public struct RectangleD
	{
		public RectangleD(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
		public double Right => X + Width;
		public double Bottom => Y + Height;
		public SizeD Size => new SizeD(Width, Height);
		public bool Contains(PointD point) => point.X >= X && point.X <= Right && point.Y >= Y && point.Y <= Bottom;
		public bool IntersectsWith(RectangleD other) => X < other.Right && other.X < Right && Y < other.Bottom && other.Y < Bottom;

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", X, Y, Width, Height);

		public static bool TryParse(string text, out RectangleD rectangle)
		{
			rectangle = default(RectangleD);
			double[] parts = (text ?? string.Empty).Split(',').Select(p => double.TryParse(p.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : double.NaN).ToArray();
			if (parts.Length != 4 || parts.Any(double.IsNaN))
				return false;
			rectangle = new RectangleD(parts[0], parts[1], parts[2], parts[3]);
			return true;
		}
	}
	#endregion

	#region Presentation model
	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000001")]
	public abstract class PresentationElement : ModelElement
	{
		protected PresentationElement(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The element this presents.</summary>
		public ModelElement ModelElement
		{
			get { return DomainRoleInfo.GetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId); }
			set { DomainRoleInfo.SetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId, value); }
		}

		public ModelElement Subject => ModelElement;
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000002")]
	[DomainRelationship]
	public sealed class PresentationViewsSubject : ElementLink
	{
		public static readonly Guid DomainClassId = new Guid("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000002");
		public static readonly Guid SubjectDomainRoleId = new Guid("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000003");
		public static readonly Guid PresentationDomainRoleId = new Guid("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000004");

		public PresentationViewsSubject(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000003")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "Presentation", Multiplicity = Multiplicity.ZeroMany)]
		public ModelElement Subject => DomainRoleInfo.GetRolePlayer(this, SubjectDomainRoleId);

		[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000004")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "Subject", Multiplicity = Multiplicity.ZeroOne)]
		public PresentationElement Presentation => (PresentationElement)DomainRoleInfo.GetRolePlayer(this, PresentationDomainRoleId);

		/// <summary>A shape whose subject is missing is left orphaned, not reported as an unresolved reference.</summary>
		internal override bool ReportsUnresolvedMonikers => false;

		public static LinkedElementCollection<PresentationElement> GetPresentation(ModelElement element)
			=> new LinkedElementCollection<PresentationElement>(element, SubjectDomainRoleId);

		public static ReadOnlyCollection<PresentationViewsSubject> GetLinksToPresentation(ModelElement element)
			=> DomainRoleInfo.GetElementLinks<PresentationViewsSubject>(element, SubjectDomainRoleId);
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000005")]
	[DomainRelationship(IsEmbedding = true)]
	public sealed class ParentShapeContainsNestedChildShapes : ElementLink
	{
		public static readonly Guid ParentShapeDomainRoleId = new Guid("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000006");
		public static readonly Guid NestedChildShapesDomainRoleId = new Guid("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000007");

		public ParentShapeContainsNestedChildShapes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000006")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "NestedChildShapes", Multiplicity = Multiplicity.ZeroMany)]
		public ShapeElement ParentShape => (ShapeElement)DomainRoleInfo.GetRolePlayer(this, ParentShapeDomainRoleId);

		[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000007")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "ParentShape", Multiplicity = Multiplicity.ZeroOne, PropagatesDelete = true)]
		public ShapeElement NestedChildShapes => (ShapeElement)DomainRoleInfo.GetRolePlayer(this, NestedChildShapesDomainRoleId);
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000008")]
	public abstract class ShapeElement : PresentationElement, IDisposable
	{
		public static readonly Guid AbsoluteBoundsDomainPropertyId = new Guid("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000009");
		private RectangleD absoluteBounds;

		protected ShapeElement(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public RectangleD AbsoluteBounds
		{
			get { return absoluteBounds; }
			set { AbsoluteBoundsPropertyHandler.Instance.SetValue(this, value); }
		}

		public SizeD Size
		{
			get { return absoluteBounds.Size; }
			set { AbsoluteBounds = new RectangleD(absoluteBounds.X, absoluteBounds.Y, value.Width, value.Height); }
		}

		internal sealed class AbsoluteBoundsPropertyHandler : DomainPropertyValueHandler<ShapeElement, RectangleD>
		{
			public static readonly AbsoluteBoundsPropertyHandler Instance = new AbsoluteBoundsPropertyHandler();
			public override Guid DomainPropertyId => AbsoluteBoundsDomainPropertyId;
			public override RectangleD GetValue(ShapeElement element) => element.absoluteBounds;

			public override void SetValue(ShapeElement element, RectangleD newValue)
			{
				RectangleD oldValue = element.absoluteBounds;
				if (!oldValue.Equals(newValue))
				{
					ValueChanging(element, oldValue, newValue);
					element.absoluteBounds = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		public ShapeElement ParentShape => (ShapeElement)DomainRoleInfo.GetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId);

		public LinkedElementCollection<ShapeElement> NestedChildShapes
			=> new LinkedElementCollection<ShapeElement>(this, ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId);

		public Diagram Diagram
		{
			get
			{
				ShapeElement shape = this;
				while (shape != null && !(shape is Diagram))
					shape = shape.ParentShape;
				return (Diagram)shape;
			}
		}

		public virtual SizeD DefaultSize => new SizeD(1, 1);
		public virtual IList<ShapeField> ShapeFields => CreateShapeFields();
		public virtual IList<Decorator> Decorators => CreateDecorators();
		protected virtual StyleSet ClassStyleSet => CreateClassStyleSet();
		public virtual bool HasBackgroundGradient => false;
		public virtual LinearGradientMode BackgroundGradientMode => LinearGradientMode.Horizontal;
		public virtual ShapeGeometry ShapeGeometry => ShapeGeometries.Rectangle;

		protected StyleSet CreateClassStyleSet()
		{
			StyleSet styleSet = new StyleSet();
			InitializeResources(styleSet);
			return styleSet;
		}

		protected IList<ShapeField> CreateShapeFields()
		{
			List<ShapeField> fields = new List<ShapeField>();
			InitializeShapeFields(fields);
			return fields;
		}

		protected IList<Decorator> CreateDecorators()
		{
			List<Decorator> decorators = new List<Decorator>();
			InitializeDecorators(ShapeFields, decorators);
			return decorators;
		}

		protected virtual void InitializeResources(StyleSet classStyleSet)
		{
		}

		protected virtual void InitializeInstanceResources()
		{
		}

		protected virtual void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
		}

		protected virtual void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
		}

		public virtual void OnInitialize()
		{
			InitializeInstanceResources();
		}

		public virtual void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
		}

		/// <summary>Reports that the shape presents nothing and removes it.</summary>
		public void OnOrphaned(SerializationResult serializationResult)
		{
			serializationResult.AddMessage(new SerializationMessage(SerializationMessageKind.Warning,
				string.Format(CultureInfo.CurrentCulture, "The shape {0} ({1}) presents no element of the model and was removed.", GetType().Name, Id), null, 0, 0));
			Delete();
		}

		public static Decorator FindDecorator(IList<Decorator> decorators, string name) => decorators.FirstOrDefault(d => d.Field != null && d.Field.Name == name);
		public static ShapeField FindShapeField(IList<ShapeField> shapeFields, string name) => shapeFields.FirstOrDefault(f => f.Name == name);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a00000a")]
	public abstract class NodeShape : ShapeElement
	{
		protected NodeShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a00000b")]
	public abstract class Compartment : NodeShape
	{
		protected Compartment(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a00000c")]
	public abstract class SwimlaneShape : NodeShape
	{
		protected SwimlaneShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public bool ForwardDragDropToParent => false;
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a00000d")]
	public abstract class LinkShape : ShapeElement
	{
		private NodeShape fromShape;
		private NodeShape toShape;

		protected LinkShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The ends as read from a file, joined to their shapes by Diagram.PostDeserialization.</summary>
		internal Guid FromShapeId;
		internal Guid ToShapeId;

		public NodeShape FromShape
		{
			get { return fromShape; }
			set
			{
				NodeShape old = fromShape;
				fromShape = value;
				Store.TransactionManager.RequireTransaction().LogUndo(() => fromShape = old);
			}
		}

		public NodeShape ToShape
		{
			get { return toShape; }
			set
			{
				NodeShape old = toShape;
				toShape = value;
				Store.TransactionManager.RequireTransaction().LogUndo(() => toShape = old);
			}
		}

		public void Connect(NodeShape from, NodeShape to)
		{
			FromShape = from;
			ToShape = to;
		}

		/// <summary>
		/// The body is empty in this stub, so the link gets no end decorators. In the Modeling SDK
		/// this call sets the decorators drawn at the source and target ends of the link.
		/// </summary>
		public void SetDecorators(LinkDecorator fromDecorator, LinkDecorator toDecorator, bool updateDefaults)
		{
		}
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a00000e")]
	public abstract class BinaryLinkShape : LinkShape
	{
		protected BinaryLinkShape(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}

	public interface IShapeIterator
	{
		void OnShape(ShapeElement shape);
	}

	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a00000f")]
	public abstract class Diagram : NodeShape
	{
		protected Diagram(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>The view that shows the diagram, set by the document view.</summary>
		public DiagramView ActiveDiagramView { get; set; }

		public virtual bool ShouldAutoPlaceChildShapes => false;
		public virtual ICollection TargetToolboxItemFilterAttributes => new object[0];

		protected virtual bool ShouldAddShapeForElement(ModelElement element) => true;

		protected virtual ShapeElement CreateChildShape(ModelElement element) => null;

		protected virtual void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
		}

		public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
		}

		/// <summary>Adds a shape for the element to every diagram that shows its parent (or a shape of its parent), unless one is there.</summary>
		public static void FixUpDiagram(ModelElement existingParent, ModelElement newChild)
		{
			foreach (PresentationElement parentPresentation in PresentationViewsSubject.GetPresentation(existingParent).ToList())
			{
				ShapeElement parentShape = parentPresentation as ShapeElement;
				Diagram diagram = parentShape?.Diagram;
				if (diagram == null || PresentationViewsSubject.GetPresentation(newChild).OfType<ShapeElement>().Any(s => s.Diagram == diagram))
					continue;
				if (!diagram.ShouldAddShapeForElement(newChild))
					continue;
				ShapeElement child = diagram.CreateChildShape(newChild);
				if (child == null)
					continue;
				child.ModelElement = newChild;
				parentShape.NestedChildShapes.Add(child);
				diagram.OnChildConfiguring(child, true);
				if (child is NodeShape && diagram.ShouldAutoPlaceChildShapes)
					diagram.AutoPlace(parentShape, child);
				child.OnInitialize();
			}
		}

		/// <summary>Puts a new node shape to the right of its siblings, so that it overlaps none.</summary>
		private void AutoPlace(ShapeElement parentShape, ShapeElement child)
		{
			const double margin = 0.25;
			SizeD size = child.Size.Width > 0 ? child.Size : child.DefaultSize;
			double x = margin;
			foreach (NodeShape sibling in parentShape.NestedChildShapes.OfType<NodeShape>().Where(s => s != child))
				x = Math.Max(x, sibling.AbsoluteBounds.Right + margin);
			child.AbsoluteBounds = new RectangleD(x, margin, size.Width, size.Height);
		}

		public void IterateShapes(IShapeIterator iterator)
		{
			foreach (ShapeElement shape in AllShapes(this).ToList())
				iterator.OnShape(shape);
		}

		private static IEnumerable<ShapeElement> AllShapes(ShapeElement parent)
			=> parent.NestedChildShapes.SelectMany(child => new[] { child }.Concat(AllShapes(child)));

		/// <summary>A shape is orphaned when it presents no element, or a link shape lacks an end.</summary>
		public bool IsOrphaned(ShapeElement shape)
		{
			LinkShape link = shape as LinkShape;
			return shape.ModelElement == null || shape.ModelElement.IsDeleted || (link != null && (link.FromShape == null || link.ToShape == null));
		}

		/// <summary>After a read, joins each link shape to the node shapes its ends name, and to the link between their elements.</summary>
		public void PostDeserialization(bool loadSucceeded)
		{
			if (!loadSucceeded)
				return;
			List<ShapeElement> shapes = AllShapes(this).ToList();
			foreach (LinkShape link in shapes.OfType<LinkShape>())
			{
				if (link.FromShape == null && link.FromShapeId != Guid.Empty)
					link.FromShape = shapes.OfType<NodeShape>().FirstOrDefault(s => s.Id == link.FromShapeId);
				if (link.ToShape == null && link.ToShapeId != Guid.Empty)
					link.ToShape = shapes.OfType<NodeShape>().FirstOrDefault(s => s.Id == link.ToShapeId);
				ModelElement from = link.FromShape?.ModelElement, to = link.ToShape?.ModelElement;
				if (link.ModelElement == null && from != null && to != null)
					link.ModelElement = from.AllLinks.Select(pair => pair.Value).FirstOrDefault(l => !(l is PresentationViewsSubject) && l.LinkedElements.Contains(to) && PresentationViewsSubject.GetPresentation(l).Count == 0);
			}
		}

		/// <summary>Finds the innermost node shape under the point.</summary>
		public void DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo)
		{
			// In this stub only node shapes can be hit, judged by their bounds alone, and the last
			// match in depth-first order wins, which makes a nested shape beat its parent. Link
			// shapes and shape fields are never hit here, unlike the Modeling SDK, which hit-tests
			// them too.
			ShapeElement hit = AllShapes(this).OfType<NodeShape>().LastOrDefault(s => s.AbsoluteBounds.Contains(point));
			hitTestInfo.HitDiagramItem = new DiagramItem(hit ?? this);
		}
	}
	#endregion

	#region Views and mouse actions
	public class DiagramItem
	{
		public DiagramItem(ShapeElement shape)
		{
			Shape = shape;
		}

		public ShapeElement Shape { get; }
	}

	public class DiagramHitTestInfo
	{
		public DiagramHitTestInfo(DiagramClientView view)
		{
		}

		public DiagramItem HitDiagramItem { get; internal set; }
	}

	/// <summary>The diagram's window; here it holds the active mouse action and the toolbox.</summary>
	public class DiagramView
	{
		public DiagramView(Diagram diagram, System.Drawing.Design.IToolboxService toolbox)
		{
			Diagram = diagram;
			Toolbox = toolbox;
			DiagramClientView = new DiagramClientView(this);
		}

		public Diagram Diagram { get; }
		public System.Drawing.Design.IToolboxService Toolbox { get; }
		public DiagramClientView DiagramClientView { get; }

		/// <summary>The filter strings of the toolbox item the user has selected.</summary>
		public ICollection<string> SelectedToolboxItemFilters { get; set; } = new List<string>();

		public bool SelectedToolboxItemSupportsFilterString(string filterString) => SelectedToolboxItemFilters.Contains(filterString);

		/// <summary>The user selects a toolbox item.</summary>
		public void SelectToolboxItem(Design.ModelingToolboxItem item)
			=> SelectedToolboxItemFilters = item.Filters.Select(f => f.FilterString).ToList();

		/// <summary>The user drops a prototype on the diagram: it is merged into the element the diagram presents, if that accepts it.</summary>
		public bool Drop(ElementGroupPrototype prototype)
		{
			using (Transaction transaction = Diagram.Store.TransactionManager.BeginTransaction("Drop"))
			{
				bool merged = ElementOperations.CanMerge(Diagram.ModelElement, prototype);
				if (merged)
					ElementOperations.Merge(Diagram.ModelElement, prototype);
				transaction.Commit();
				return merged;
			}
		}

		/// <summary>
		/// The user, with a connect tool selected, moves into the view, presses the mouse at one point and
		/// releases it at another. Gives the cursor shown before the press, and why no link was made.
		/// </summary>
		public bool DragConnect(PointD from, PointD to, out Cursor cursorAtSource, out string refusal)
		{
			Diagram.OnViewMouseEnter(new DiagramPointEventArgs(DiagramClientView, from));
			ConnectAction action = DiagramClientView.ActiveMouseAction as ConnectAction;
			refusal = "No connect tool is selected.";
			cursorAtSource = Cursors.Default;
			if (action == null)
				return false;
			cursorAtSource = action.GetCursor(Cursors.Default, DiagramClientView, from);
			action.MouseDown(HitShape(from));
			return action.MouseUp(HitShape(to), out refusal);
		}

		private ShapeElement HitShape(PointD point)
		{
			DiagramHitTestInfo info = new DiagramHitTestInfo(DiagramClientView);
			Diagram.DoHitTest(point, info);
			return info.HitDiagramItem.Shape;
		}
	}

	public class DiagramClientView
	{
		internal DiagramClientView(DiagramView view)
		{
			DiagramView = view;
		}

		public DiagramView DiagramView { get; }
		public MouseAction ActiveMouseAction { get; set; }
	}

	public class DiagramEventArgs : EventArgs
	{
	}

	public class DiagramPointEventArgs : DiagramEventArgs
	{
		/// <summary>
		/// The point is dropped in this stub. The Modeling SDK's point event arguments keep it and
		/// expose it as MousePosition.
		/// </summary>
		public DiagramPointEventArgs(DiagramClientView view, PointD point)
		{
			DiagramClientView = view;
		}

		public DiagramClientView DiagramClientView { get; }
	}

	public class PaintFeedbackArgs
	{
	}

	public abstract class MouseAction : IDisposable
	{
		public delegate void MouseActionDeactivatedEventHandler(object sender, DiagramEventArgs e);

		protected MouseAction(Diagram diagram)
		{
			Diagram = diagram;
		}

		public Diagram Diagram { get; }
		public event MouseActionDeactivatedEventHandler MouseActionDeactivated;

		public virtual Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition) => currentCursor;

		protected void OnMouseActionDeactivated() => MouseActionDeactivated?.Invoke(this, new DiagramEventArgs());

		public void Dispose()
		{
		}
	}

	public abstract class ConnectionType
	{
		protected ConnectionType()
		{
		}

		public abstract bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement);
		public abstract bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning);
		public abstract void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs);
	}

	/// <summary>Links a source shape to a target shape: pressed on the one, released on the other.</summary>
	public abstract class ConnectAction : MouseAction
	{
		/// <summary>
		/// requiresSourceAndTarget is ignored in this stub. MouseUp here always needs both a source
		/// and a target shape. In the Modeling SDK the action keeps this flag and uses it.
		/// </summary>
		protected ConnectAction(Diagram diagram, bool requiresSourceAndTarget)
			: base(diagram)
		{
		}

		public ShapeElement MouseDownHitShape { get; private set; }

		protected abstract ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement);

		public void MouseDown(ShapeElement shape) => MouseDownHitShape = shape;

		/// <summary>Creates the connection in a transaction when a connection type allows it; returns the refusal otherwise.</summary>
		public bool MouseUp(ShapeElement target, out string warning)
		{
			warning = string.Empty;
			ShapeElement source = MouseDownHitShape;
			MouseDownHitShape = null;
			try
			{
				if (source == null || target == null)
				{
					warning = "There is no shape to connect.";
					return false;
				}
				foreach (ConnectionType type in GetConnectionTypes(source, target))
				{
					if (!type.CanCreateConnection(source, target, ref warning))
						continue;
					using (Transaction transaction = Diagram.Store.TransactionManager.BeginTransaction("Connect"))
					{
						type.CreateConnection(source, target, new PaintFeedbackArgs());
						transaction.Commit();
					}
					return true;
				}
				if (string.IsNullOrEmpty(warning))
					warning = "These shapes cannot be connected with this tool.";
				return false;
			}
			finally
			{
				OnMouseActionDeactivated();
			}
		}
	}
	#endregion

	#region Plain appearance types
	public enum BoundsFixupState { ViewFixup, Invalid, NeedsFixup }
	public enum ShapeDecoratorPosition { Center, InnerTopLeft, InnerTopRight, InnerBottomLeft, InnerBottomRight }

	public class StyleSetResourceId
	{
		public StyleSetResourceId(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public static class DiagramBrushes
	{
		public static readonly StyleSetResourceId ShapeBackground = new StyleSetResourceId("ShapeBackground");
	}

	public class BrushSettings
	{
		public Color Color { get; set; }
	}

	public class StyleSet
	{
		private readonly Dictionary<StyleSetResourceId, BrushSettings> brushes = new Dictionary<StyleSetResourceId, BrushSettings>();

		public void OverrideBrush(StyleSetResourceId id, BrushSettings settings) => brushes[id] = settings;
	}

	public class ShapeGeometry
	{
	}

	public static class ShapeGeometries
	{
		public static ShapeGeometry Rectangle { get; } = new ShapeGeometry();
		public static ShapeGeometry RoundedRectangle { get; } = new ShapeGeometry();
	}

	public class AnchoringBehavior
	{
		public double MinimumHeightInLines { get; set; }
		public double MinimumWidthInCharacters { get; set; }
	}

	public class ShapeField
	{
		public ShapeField(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class TextField : ShapeField
	{
		public TextField(string name)
			: base(name)
		{
		}

		public AnchoringBehavior AnchoringBehavior { get; } = new AnchoringBehavior();
		public AccessibleStates DefaultAccessibleState { get; set; }
		public bool DefaultAutoSize { get; set; }
		public bool DefaultFocusable { get; set; }
		public string DefaultText { get; set; }
	}

	public abstract class Decorator
	{
		protected Decorator(ShapeField field)
		{
			Field = field;
		}

		public ShapeField Field { get; }
		public bool RequiresHost => false;
		public void ConfigureHostShape(ShapeElement parentShape)
		{
		}
		public ShapeElement GetHostShape(ShapeElement parentShape) => parentShape;
		public void RepositionHostShape(ShapeElement hostShape)
		{
		}
	}

	public class ShapeDecorator : Decorator
	{
		/// <summary>
		/// Position and offset are ignored in this stub, so the decorator keeps only its field. In
		/// the Modeling SDK they place the field on the shape.
		/// </summary>
		public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset)
			: base(field)
		{
		}
	}

	public class LinkDecorator
	{
		public static LinkDecorator DecoratorFilledArrow { get; } = new LinkDecorator();
	}

	public static class ImageHelper
	{
		/// <summary>The bitmap a resource holds, or a blank placeholder when it holds none.</summary>
		public static Image GetImage(object resource) => resource as Image ?? new Bitmap(16, 16);
	}
	#endregion
}
