#pragma warning disable 1591

namespace RalvoLin.TagParseLanguage
{
	#region ParseManagerShape
	
	/// <summary>
	/// NodeShape ParseManagerShape.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("568eaf22-6648-4adb-9ef4-e4eccc27fca4")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("RalvoLin.TagParseLanguage.ParseManagerShape.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("RalvoLin.TagParseLanguage.ParseManagerShape.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	public class ParseManagerShape : Microsoft.VisualStudio.Modeling.Diagrams.NodeShape
	{

		#region Constructor, domain events
		/// <summary>
		/// ParseManagerShape domain class id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x568eaf22, 0x6648, 0x4adb, 0x9e, 0xf4, 0xe4, 0xec, 0xcc, 0x27, 0xfc, 0xa4);
		
		/// <summary>
		/// ParseManagerShape domain class constructor. Parameter "store" is required.
		/// </summary>
		public ParseManagerShape(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// ParseManagerShape domain class constructor. Parameters "partition" is required.
		/// </summary>
		public ParseManagerShape(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Diagram rule helpers
		private static Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		/// <summary>
		/// Get the shared style set for this class.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				if (ParseManagerShape.classStyleSet == null)
				{
					ParseManagerShape.classStyleSet = this.CreateClassStyleSet();
				}
				return ParseManagerShape.classStyleSet;
			}
		}
		
		/// <summary>
		/// Get the collection of shape fields for this shape type.
		/// This collection is used to initialize the Fields collection of each new instance of the shape.
		/// </summary>
		public override System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (ParseManagerShape.shapeFields == null)
				{
					ParseManagerShape.shapeFields = base.CreateShapeFields();
				}
				return ParseManagerShape.shapeFields; 
			}
		}
		
		/// <summary>
		/// Get the collection of decorators to be included on each diagram shape instance.
		/// By default decorators are initialized lazily.
		/// </summary>
		public override System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (ParseManagerShape.decorators == null)
				{
					ParseManagerShape.decorators = base.CreateDecorators();
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, global::System.EventArgs.Empty);
					}
				}
				return ParseManagerShape.decorators;
			}
		}
		/// <summary>
		/// Raised when decorators are initialized.
		/// </summary>
		public static event System.EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Find a cached copy of the shape decorator.
		/// <param name="decoratorName">The property name of the decorator.</param>
		/// </summary>
		public static Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindParseManagerShapeDecorator(string decoratorName)
		{
			return (decorators == null) ? null : Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// Configure the decorators on a specific shape instance.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				// Some decorators need a host shape to be configured, so do that here.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		#endregion


		#region Default property values

		/// <summary>
		/// Specifies the default size to use for new shapes.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				return new Microsoft.VisualStudio.Modeling.Diagrams.SizeD(1.5, 1);
			}
		}
		#endregion			
		
		#region Style set overrides

		/// <summary>
		/// This method is called when the shape is created in the class style set. Use it to overide the style settings for this shape.
		/// </summary>
		/// <param name="classStyleSet"></param>
		protected override void InitializeResources(Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			
			// Changing shape background to red.
			Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings backgroundBrushSettings = new Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			backgroundBrushSettings.Color = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Red);
			classStyleSet.OverrideBrush(Microsoft.VisualStudio.Modeling.Diagrams.DiagramBrushes.ShapeBackground, backgroundBrushSettings);
		}
	
		/// <summary>
		/// Should the background be a gradient?
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Gradient orientation.
		/// If this is to be overriden on instances of this shape, make sure this value is referenced in
		/// the constructor and related properties are set.
		/// </summary>
		public override System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode
		{
			get
			{
				return System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			}
		}
		/// <summary>
		/// Geometry for the shape.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.Diagrams.ShapeGeometry ShapeGeometry
		{
			get
			{
				return Microsoft.VisualStudio.Modeling.Diagrams.ShapeGeometries.RoundedRectangle;
			}
		}
		#endregion
		
		#region Shape field initialization

		/// <summary>
		/// Initialize predefined shape fields. This method is called before Decorators are initialized.
		/// Use the passed reference to add any custom shape fields for this shape type.
		/// This object also provides base configuration for fields in each instance of the shape.
		/// Note that the collection of shape fields must be unique for each shape
		/// type, so do not call this method more than once on the same object.
		/// </summary>
		/// <param name="shapeFields">Collection of shape fields to populate.</param>
		protected override void InitializeShapeFields(System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// Parse Manager
			Microsoft.VisualStudio.Modeling.Diagrams.TextField parseManagerTextField = new Microsoft.VisualStudio.Modeling.Diagrams.TextField("Parse Manager"); 
			parseManagerTextField.DefaultText = global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("ParseManagerShapeParse ManagerDefaultText");
			parseManagerTextField.DefaultFocusable = true;
			parseManagerTextField.DefaultAutoSize = true;
			parseManagerTextField.AnchoringBehavior.MinimumHeightInLines = 1;
			parseManagerTextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			parseManagerTextField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			shapeFields.Add(parseManagerTextField);
		}
		#endregion
		#region Default decorator setup

		/// <summary>
		/// Populate decorators on each new instance of this shape. This method is called before Decorators are initialized.
		/// Use the passed reference to add any custom decorators for this shape type.
		/// Note that the collection of decorators must be unique for each shape
		/// type, so do not call this method more than once on the same object.
		/// </summary>
		/// <param name="shapeFields">Collection of shape fields to use with the decorators.</param>
		/// <param name="decorators">Collection of decorators to populate.</param>
		protected override void InitializeDecorators(System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			// Add Parse Manager Text Shape Decorator.
			Microsoft.VisualStudio.Modeling.Diagrams.ShapeField parseManagerTextField = Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Parse Manager");
			Microsoft.VisualStudio.Modeling.Diagrams.Decorator parseManagerTextDecorator = new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(parseManagerTextField, Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty); 
			decorators.Add(parseManagerTextDecorator);
		}
		#endregion
		#region Fixup support  

		/// <summary>
		/// Perform any custom positioning of decorators.
		/// </summary>
		public override void OnBoundsFixup(Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			if (iteration == 0)
			{
				// Call decorators to reposition host shape. 
				foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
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
	#endregion
}

#pragma warning restore 1591
