/*
 * Builds the toolbox items for this language: two element tools, one for ParseMaster and one for
 * Decoder, and a third tool that has no element prototype. CreateToolboxItems opens a temporary
 * store with the core design surface and this language's domain models loaded. Inside a
 * transaction it creates each prototype through CreateElementToolPrototype, then rolls the
 * transaction back once all items are built. Each item requires ToolboxFilterString, and the third
 * also carries ParseManagerToDecoderToolFilterString. The concrete helper adds only a constructor
 * that passes the service provider on.
 */
#pragma warning disable 1591

namespace RalvoLin.TagParseLanguage
{
	#region TagParseLanguageToolboxHelperBase class
	
	public abstract class TagParseLanguageToolboxHelperBase
	{
		/// <summary>
		/// Every item built below carries this string with ToolboxItemFilterType.Require.
		/// </summary>
		public const string ToolboxFilterString = "TagParseLanguage.1.0";
		/// <summary>
		/// Only the third item carries this string, with no filter type given, in addition to the
		/// shared filter.
		/// </summary>
		public const string ParseManagerToDecoderToolFilterString = "ParseManagerToDecoderTool.1.0";

		private System.IServiceProvider sp;

		protected TagParseLanguageToolboxHelperBase(System.IServiceProvider serviceProvider)
		{
			// A null provider is refused here, and sp is assigned nowhere else, so ServiceProvider
			// never returns null.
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
				// Read in the current UI culture under the same key that CreateToolboxItems uses
				// for each item's tab caption.
				return TagParseLanguageDomainModel.SingletonResourceManager.GetString("TagParseLanguageToolboxTab", System.Globalization.CultureInfo.CurrentUICulture);
			}
		}
		
		public static int DefaultToolboxTabToolboxItemsCount
		{
			get
			{
				// Fixed at 3 to match the three items CreateToolboxItems adds, so it has to change
				// whenever an item is added or removed.
				return 3;
			}
		}
		
		public virtual System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem> CreateToolboxItems()
		{
			System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem> items = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.Design.ModelingToolboxItem>();
		
			// The store exists only to build prototypes and is disposed at the end of the using
			// block, after every item has been built.
			using (Microsoft.VisualStudio.Modeling.Store store = new Microsoft.VisualStudio.Modeling.Store(this.ServiceProvider))
			{
				// Both domain models are loaded so that the element factory can create the
				// ParseMaster and Decoder class ids.
				store.LoadDomainModels(typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(TagParseLanguageDomainModel));
				System.Resources.ResourceManager resources = global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager;
				System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
				// Creating elements needs an open transaction. The rollback at its end undoes
				// them, so no element built here stays in the store.
				using (Microsoft.VisualStudio.Modeling.Transaction txn = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
				{
					// The second argument orders the items 1 to 3. Each caption, bitmap and
					// tooltip is looked up by key in the current UI culture.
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
					// This tool passes null instead of an element prototype, so it creates no
					// element.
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
					// Undoes the elements created for the prototypes. The items keep the
					// prototypes that CreateElementToolPrototype has already returned.
					txn.Rollback();
				}
			}
		
			return items;		
		}

		protected virtual Microsoft.VisualStudio.Modeling.ElementGroupPrototype CreateElementToolPrototype(Microsoft.VisualStudio.Modeling.Store store, System.Guid domainClassId)
		{
			// Runs inside the caller's transaction because it creates an element in the store.
			Microsoft.VisualStudio.Modeling.ModelElement element = store.ElementFactory.CreateElement(domainClassId);
			Microsoft.VisualStudio.Modeling.ElementGroup group = new Microsoft.VisualStudio.Modeling.ElementGroup(store.DefaultPartition);
			group.AddGraph(element, true);
			// The prototype is what a tool later merges into a target. On a TagParse, that merge
			// is decided by its CanMerge and carried out by its MergeRelate.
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
}

#pragma warning restore 1591
