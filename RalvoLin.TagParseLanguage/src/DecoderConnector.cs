namespace RalvoLin.TagParseLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// Connector DecoderConnector.
	/// </summary>
	[CLSCompliant(true)]
	[DescriptionResource("RalvoLin.TagParseLanguage.DecoderConnector.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("85cba386-1020-48fc-9bde-bbc3e235c782")]
	[DisplayNameResource("RalvoLin.TagParseLanguage.DecoderConnector.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	public class DecoderConnector : BinaryLinkShape
	{
		#region Fields

		private static StyleSet classStyleSet;
		private static IList<ShapeField> shapeFields;
		private static IList<Decorator> decorators;

		#endregion

		#region Constructor

		/// <summary>
		/// FYI only, not used at runtime. DecoderConnector DomainClassId.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x85cba386, 0x1020, 0x48fc, 0x9b, 0xde, 0xbb, 0xc3, 0xe2, 0x35, 0xc7, 0x82);

		/// <summary>
		/// DecoderConnector Constructor.
		/// </summary>
		public DecoderConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this( ((store == null) ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// DecoderConnector Constructor.
		/// </summary>
		public DecoderConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion //Constructor
        #region Customize appearance

		/// <summary>
		/// Returns the StyleSet associated with the shape.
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
		/// Required clean up event to allow the decorator list used in the getter for Decorators to 
		/// safely reset when the project reloads without being gcd. 
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Returns the decorators used for the link. Caches the collection in a static member to increase performance.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = base.CreateDecorators();
					
					if (DecoratorsInitialized != null)
						DecoratorsInitialized(this, EventArgs.Empty);
				}
				return decorators;
			}
		}

		/// <summary>
		/// Helper method to find a decorator by name.
		/// </summary>
		/// <param name="decoratorName">Decorator instance name to find.</param>
		/// <returns>
		/// A matching decorator instance or null if one could not be found.
		/// </returns>
		public static Decorator FindDecoderConnectorDecorator(string decoratorName)
		{
			if (decorators == null) return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// Perform per instance decorator initializations
		/// </summary>
		protected override void InitializeInstanceResources()
		{
			base.InitializeInstanceResources();
			// Set the target cap to a filled arrow
			SetDecorators(null, LinkDecorator.DecoratorFilledArrow, false);
		}
		#endregion

	}
}
