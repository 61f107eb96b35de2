using DslModeling = global::Microsoft.VisualStudio.Modeling;
using DslDesign = global::Microsoft.VisualStudio.Modeling.Design;
using DslDiagram = global::Microsoft.VisualStudio.Modeling.Diagrams;

namespace RalvoLin.TagParseLanguage
{
	[global::System.CLSCompliant(true)]
	[DslDesign::DisplayNameResource("RalvoLin.TagParseLanguage.DecoderShape.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DslDesign::DescriptionResource("RalvoLin.TagParseLanguage.DecoderShape.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DslModeling::DomainObjectId("c0504b9c-f46c-4ea0-92ba-6d151b65026b")]
	public class DecoderShape : DslDiagram::NodeShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// DecoderShape domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xc0504b9c, 0xf46c, 0x4ea0, 0x92, 0xba, 0x6d, 0x15, 0x1b, 0x65, 0x02, 0x6b);

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="store">Store where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public DecoderShape(DslModeling::Store store, params DslModeling::PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public DecoderShape(DslModeling::Partition partition, params DslModeling::PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Style set overrides

		private static DslDiagram::StyleSet classStyleSet;
		/// <summary>
		/// DecoderShape StyleSet
		/// </summary>
		protected override DslDiagram::StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		#endregion

		private static global::System.Collections.Generic.IList<DslDiagram::ShapeField> shapeFields;
		/// <summary>
		/// Returns a combined collection of all ShapeFields defined within this ShapeElement.
		/// </summary>
		public override global::System.Collections.Generic.IList<DslDiagram::ShapeField> ShapeFields { get { return shapeFields ?? (shapeFields = base.CreateShapeFields()); } }
		private static global::System.Collections.Generic.IList<DslDiagram::Decorator> decorators;
		/// <summary>
		/// Raised once the decorators of this shape type have been created.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		/// <summary>
		/// Returns a combined collection of all Decoratorss defined within this ShapeElement.
		/// </summary>
		public override global::System.Collections.Generic.IList<DslDiagram::Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = base.CreateDecorators();
					global::System.EventHandler handler = DecoratorsInitialized;
					if (handler != null)
					{
						handler(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		/// <summary>
		/// Finds a decorator belonging to this shape type based on its name.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator who will be searched in the Shape decorator list.</param>
		/// <returns>The Decorator with the given name, null if not found.</returns>
		public static DslDiagram::Decorator FindDecoderShapeDecorator(string decoratorName)
		{
			if (decorators == null) return null;
			return DslDiagram::ShapeElement.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// Override for OnInitialize, configures the host shapes of decorators that require one.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			foreach (DslDiagram::Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		#region AllowableSize
		/// <summary>
		/// Override the <see cref="DefaultSize"/> property.
		/// This defines a default <see cref="DslDiagram::RectD.Size"/> for the shape.
		/// </summary>
		public override DslDiagram::SizeD DefaultSize { get { return new DslDiagram::SizeD(1.5, 1.0); } }
		#endregion
		#region Resources overrides

		/// <summary>
		/// Initializes the class-level StyleSet.
		/// </summary>
		protected override void InitializeResources(DslDiagram::StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			DslDiagram::BrushSettings backgroundBrushSettings = new DslDiagram::BrushSettings();
			backgroundBrushSettings.Color = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.Blue);
			classStyleSet.OverrideBrush(DslDiagram::DiagramBrushes.ShapeBackground, backgroundBrushSettings);
		}
		#endregion

		#region Geometry overrides
		#region HasBackgroundGradient
		/// <summary>
		/// Define a background gradient for the shape.
		/// </summary>
		public override bool HasBackgroundGradient { get { return true; } }
		#endregion
		#region BackgroundGradientMode
		/// <summary>
		/// Define a horizontal background gradient.
		/// </summary>
		public override global::System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode { get { return global::System.Drawing.Drawing2D.LinearGradientMode.Horizontal; } }
		#endregion
		#region ShapeGeometry
		/// <summary>
		/// Override the geometry to rounded rectangle.
		/// </summary>
		public override DslDiagram::ShapeGeometry ShapeGeometry
		{
			get
			{
				return DslDiagram::ShapeGeometries.RoundedRectangle;
			}
		}
		#endregion
		#endregion

		#region Shape Model
		/// <summary>
		/// Initializes ShapeFields belonging to this ShapeType.
		/// </summary>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<DslDiagram::ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			DslDiagram::TextField decoderTextField = new DslDiagram::TextField("Decoder");
			decoderTextField.DefaultText = global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("DecoderShapeDecoderDefaultText");
			decoderTextField.DefaultFocusable = true;
			decoderTextField.DefaultAutoSize = true;
			decoderTextField.AnchoringBehavior.MinimumHeightInLines = 1F;
			decoderTextField.AnchoringBehavior.MinimumWidthInCharacters = 1F;
			decoderTextField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			shapeFields.Add(decoderTextField);
		}
		#endregion

		#region Decorator initialization
		/// <summary>
		/// Initializes Decorators belonging to this ShapeType.
		/// </summary>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<DslDiagram::ShapeField> shapeFields, global::System.Collections.Generic.IList<DslDiagram::Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			DslDiagram::ShapeField decoderTextField = DslDiagram::ShapeElement.FindShapeField(shapeFields, "Decoder");
			DslDiagram::Decorator decoderTextDecorator = new DslDiagram::ShapeDecorator(decoderTextField, DslDiagram::ShapeDecoratorPosition.InnerTopLeft, DslDiagram::PointD.Empty);
			decorators.Add(decoderTextDecorator);
		}
		#endregion

		#region Shape hosted decorator initialization
		/// <summary>
		/// Perform bounds fixup on hosted decorators and keep them in sync with
		/// changes on the host shape.
		/// </summary>
		public override void OnBoundsFixup(DslDiagram::BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			if (iteration == 0)
			{
				foreach (DslDiagram::Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		#endregion
	}
}
