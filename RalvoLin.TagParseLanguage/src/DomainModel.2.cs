#pragma warning disable 1591

namespace RalvoLin.TagParseLanguage
{
	#region ParseMasterReferencesDecoders

	/// <summary>
	/// ElementLink ParseMasterReferencesDecoders.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c010b5f6-7a6f-40fa-8cf2-1783bd8ac030")]
	[Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute()]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	public class ParseMasterReferencesDecoders : Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor
		/// <summary>
		/// ParseMasterReferencesDecoders domain class id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0xc010b5f6, 0x7a6f, 0x40fa, 0x8c, 0xf2, 0x17, 0x83, 0xbd, 0x8a, 0xc0, 0x30);

		public ParseMasterReferencesDecoders(global::RalvoLin.TagParseLanguage.ParseMaster source, global::RalvoLin.TagParseLanguage.Decoder target)
			:
				base((source == null ? null : source.Partition), new Microsoft.VisualStudio.Modeling.RoleAssignment(ParseMasterReferencesDecoders.ParseMasterDomainRoleId, source), new Microsoft.VisualStudio.Modeling.RoleAssignment(ParseMasterReferencesDecoders.DecoderDomainRoleId, target))
		{
		}


		public ParseMasterReferencesDecoders(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base((store == null ? null : store.DefaultPartition), roleAssignments)
		{
		}

		/// <summary>
		/// ElementLink constructor.
		/// </summary>
		public ParseMasterReferencesDecoders(Microsoft.VisualStudio.Modeling.Store store, Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base((store == null ? null : store.DefaultPartition), roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// ElementLink constructor.
		/// </summary>
		public ParseMasterReferencesDecoders(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base(partition, roleAssignments)
		{
		}
		/// <summary>
		/// ElementLink constructor.
		/// </summary>
		public ParseMasterReferencesDecoders(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		#endregion		
		#region Domain Properties
		#endregion
		#region Public Properties

		/// <summary>
		/// DomainRole ParseMaster
		/// Opposite Role: Decoders
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("819fe7c2-5d1c-4a56-bb9b-4b1830b373ee")]
		[Microsoft.VisualStudio.Modeling.DomainRoleAttribute(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="Decoders", PropertyDisplayNameKey="RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders/ParseMaster.PropertyDisplayName", Multiplicity=Microsoft.VisualStudio.Modeling.Multiplicity.OneMany)]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders/ParseMaster.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders/ParseMaster.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		public virtual global::RalvoLin.TagParseLanguage.ParseMaster ParseMaster
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::RalvoLin.TagParseLanguage.ParseMaster)Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, ParseMasterReferencesDecoders.ParseMasterDomainRoleId, value);
			}
		}
		/// <summary>
		/// DomainRoleInfo relating to ParseMaster
		/// </summary>
		public static readonly System.Guid ParseMasterDomainRoleId = new System.Guid(0x819fe7c2, 0x5d1c, 0x4a56, 0xbb, 0x9b, 0x4b, 0x18, 0x30, 0xb3, 0x73, 0xee);
		/// <summary>
		/// Gets the ParseMaster property value.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.ParseMaster GetParseMaster(global::RalvoLin.TagParseLanguage.Decoder element)
		{
			return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, DecoderDomainRoleId) as global::RalvoLin.TagParseLanguage.ParseMaster;
		}

		/// <summary>
		/// Sets the ParseMaster property value.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetParseMaster(global::RalvoLin.TagParseLanguage.Decoder element, global::RalvoLin.TagParseLanguage.ParseMaster newParseMaster)
		{
			Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, DecoderDomainRoleId, newParseMaster);
		}
		/// <summary>
		/// DomainRole Decoder
		/// Opposite Role: ParseMaster
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("92c52b8a-da71-4d41-8a67-6f35f3300615")]
		[Microsoft.VisualStudio.Modeling.DomainRoleAttribute(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="ParseMaster", PropertyDisplayNameKey="RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders/Decoder.PropertyDisplayName", Multiplicity=Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders/Decoder.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders/Decoder.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		public virtual global::RalvoLin.TagParseLanguage.Decoder Decoder
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return (global::RalvoLin.TagParseLanguage.Decoder)Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, ParseMasterReferencesDecoders.DecoderDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, ParseMasterReferencesDecoders.DecoderDomainRoleId, value);
			}
		}
		/// <summary>
		/// DomainRoleInfo relating to Decoder
		/// </summary>
		public static readonly System.Guid DecoderDomainRoleId = new System.Guid(0x92c52b8a, 0xda71, 0x4d41, 0x8a, 0x67, 0x6f, 0x35, 0xf3, 0x30, 0x06, 0x15);
		/// <summary>
		/// Gets the Decoders property value.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::RalvoLin.TagParseLanguage.Decoder> GetDecoders(global::RalvoLin.TagParseLanguage.ParseMaster element)
		{
			return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::RalvoLin.TagParseLanguage.Decoder>(element, ParseMasterDomainRoleId);
		}
		#endregion
		#region Explicit Role Walkers
		/// <summary>
		/// Gets a collection of <see cref="ParseMasterReferencesDecoders"/> links relating to a <see cref="global::RalvoLin.TagParseLanguage.ParseMaster"/>  instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> GetLinksToDecoders(global::RalvoLin.TagParseLanguage.ParseMaster parseMasterInstance)
		{
		return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>(parseMasterInstance, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
		}

		/// <summary>
		/// Gets a <see cref="ParseMasterReferencesDecoders"/> links relating to a <see cref="global::RalvoLin.TagParseLanguage.Decoder"/>  instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders GetLinkToParseMaster(global::RalvoLin.TagParseLanguage.Decoder decoderInstance)
		{
			global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>(decoderInstance, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.DecoderDomainRoleId);
			global::System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of Decoder not obeyed.");
			return links.Count > 0 ? links[0] : null;
		}
		#endregion
		#region GetLinks
		/// <summary>
		/// Gets a collection of <see cref="ParseMasterReferencesDecoders"/> links relating to  <see cref="global::RalvoLin.TagParseLanguage.ParseMaster"/>  source 
		///  and <see cref="global::RalvoLin.TagParseLanguage.Decoder"/>  target.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> GetLinks(global::RalvoLin.TagParseLanguage.ParseMaster source, global::RalvoLin.TagParseLanguage.Decoder target)
		{
			System.Collections.Generic.List<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> result = new System.Collections.Generic.List<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>();
			global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>(source, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
			foreach (global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders link in links)
			{
				if (target.Equals(link.Decoder))
				{
					result.Add(link);
				}
			}
		
			return result.AsReadOnly();
		}

		/// <summary>
		/// Gets a <see cref="ParseMasterReferencesDecoders"/> link relating to <see cref="global::RalvoLin.TagParseLanguage.ParseMaster"/>  source 
		///  and <see cref="global::RalvoLin.TagParseLanguage.Decoder"/>  target.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders GetLink(global::RalvoLin.TagParseLanguage.ParseMaster source, global::RalvoLin.TagParseLanguage.Decoder target)
		{
		global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>(source, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
		foreach (global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders link in links)
		{
			if (target.Equals(link.Decoder))
			{
				return link;
			}
		}
		
		return null;
		}
		#endregion
	}		
	#endregion
	
	#region TagParseLanguageToolboxHelperBase class
	
	public abstract class TagParseLanguageToolboxHelperBase
	{
		public const string ToolboxFilterString = "TagParseLanguage.1.0";
		public const string ParseManagerToDecoderToolFilterString = "ParseManagerToDecoderTool.1.0";

		private System.IServiceProvider sp;

		protected TagParseLanguageToolboxHelperBase(System.IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
				throw new System.ArgumentNullException("serviceProvider");
			this.sp = serviceProvider;
		}
		
		protected System.IServiceProvider ServiceProvider
		{
			get
			{
				return this.sp;
			}
		}
		
		public static string DefaultToolboxTabName
		{
			get
			{
				return TagParseLanguageDomainModel.SingletonResourceManager.GetString("TagParseLanguageToolboxTab", System.Globalization.CultureInfo.CurrentUICulture);
			}
		}
		
		public static int DefaultToolboxTabToolboxItemsCount
		{
			get
			{
				return 3;
			}
		}
		
		public virtual System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem> CreateToolboxItems()
		{
			System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem> items = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem>();
		
			using (Microsoft.VisualStudio.Modeling.Store store = new Microsoft.VisualStudio.Modeling.Store(this.ServiceProvider))
			{
				store.LoadDomainModels(typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(TagParseLanguageDomainModel));
				System.Resources.ResourceManager resources = global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager;
				System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
				using (Microsoft.VisualStudio.Modeling.Transaction txn = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
				{
					items.Add(
						new Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(
							"ParseMasterToolToolboxItem",
							1,
							resources.GetString("ParseMasterToolToolboxItem", culture),
							(global::System.Drawing.Bitmap)Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject("ParseMasterToolToolboxBitmap", culture)),
							"TagParseLanguageToolboxTab",
							resources.GetString("TagParseLanguageToolboxTab", culture),
							"ParseMasterTool",
							resources.GetString("ParseMasterToolToolboxTooltip", culture),
							this.CreateElementToolPrototype(store, ParseMaster.DomainClassId),
							new global::System.ComponentModel.ToolboxItemFilterAttribute[] { 
								new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require)
							}));
					items.Add(
						new Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(
							"DecoderToolToolboxItem",
							2,
							resources.GetString("DecoderToolToolboxItem", culture),
							(global::System.Drawing.Bitmap)Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject("DecoderToolToolboxBitmap", culture)),
							"TagParseLanguageToolboxTab",
							resources.GetString("TagParseLanguageToolboxTab", culture),
							"DecoderTool",
							resources.GetString("DecoderToolToolboxTooltip", culture),
							this.CreateElementToolPrototype(store, Decoder.DomainClassId),
							new global::System.ComponentModel.ToolboxItemFilterAttribute[] { 
								new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require)
							}));
					items.Add(
						new Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem(
							"ParseManagerToDecoderToolToolboxItem",
							3,
							resources.GetString("ParseManagerToDecoderToolToolboxItem", culture),
							(global::System.Drawing.Bitmap)Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resources.GetObject("ParseManagerToDecoderToolToolboxBitmap", culture)),
							"TagParseLanguageToolboxTab",
							resources.GetString("TagParseLanguageToolboxTab", culture),
							"ParseManagerToDecoderTool",
							resources.GetString("ParseManagerToDecoderToolToolboxTooltip", culture),
							null,
							new global::System.ComponentModel.ToolboxItemFilterAttribute[] { 
								new global::System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, global::System.ComponentModel.ToolboxItemFilterType.Require),
								new global::System.ComponentModel.ToolboxItemFilterAttribute(ParseManagerToDecoderToolFilterString)
								}));
					txn.Rollback();
				}
			}
		
			return items;		
		}

		protected virtual Microsoft.VisualStudio.Modeling.ElementGroupPrototype CreateElementToolPrototype(Microsoft.VisualStudio.Modeling.Store store, System.Guid domainClassId)
		{
			Microsoft.VisualStudio.Modeling.ModelElement element = store.ElementFactory.CreateElement(domainClassId);
			Microsoft.VisualStudio.Modeling.ElementGroup group = new Microsoft.VisualStudio.Modeling.ElementGroup(store.DefaultPartition);
			group.AddGraph(element, true);
			return group.CreatePrototype();
		}		
	}

	#endregion

	#region TagParseLanguageToolboxHelper class

	public class TagParseLanguageToolboxHelper : TagParseLanguageToolboxHelperBase
	{
		public TagParseLanguageToolboxHelper(System.IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
	}

	#endregion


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
