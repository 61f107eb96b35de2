#pragma warning disable 1591

using System.Linq;

namespace RalvoLin.TagParseLanguage
{
	#region ParseMaster domain class
	/// <summary>
	/// ClassDescriptor for ParseMaster
	/// DomainObjectId: 4304bdbf-2aa7-4220-8c0b-8eb2d2f89cb1
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.ParseMaster.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("4304bdbf-2aa7-4220-8c0b-8eb2d2f89cb1")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.ParseMaster.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Validation.ValidationState(global::Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	[global::System.CLSCompliant(true)]
	public class ParseMaster : global::Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor, domain class id

		/// <summary>
		/// DomainClass id for ParseMaster.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x4304bdbf, 0x2aa7, 0x4220, 0x8c, 0x0b, 0x8e, 0xb2, 0xd2, 0xf8, 0x9c, 0xb1);
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="store"><see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where new element is created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to be set after construction.</param>
		public ParseMaster(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition"><see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to be set after construction.</param>
		public ParseMaster(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}		
		#endregion
	
		#region TagName domain property code

		/// <summary>
		/// TagName domain property id.
		/// </summary>
		public static readonly global::System.Guid TagNameDomainPropertyId = new global::System.Guid(0xa696d56d, 0x3f4b, 0x496f, 0x82, 0x78, 0x2b, 0xd2, 0xcb, 0x6b, 0x83, 0xa6);
		
		/// <summary>
		/// Storage for TagName.
		/// </summary>
		private string tagNamePropertyStorage = "MyTag";
		
		/// <summary>
		/// Gets or sets the value of TagName.
		/// </summary>
		/// <value>Mandatory string.</value>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.ParseMaster/TagName.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("a696d56d-3f4b-496f-8278-2bd2cb6b83a6")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.ParseMaster/TagName.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue("MyTag")]
		public string TagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.tagNamePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::RalvoLin.TagParseLanguage.ParseMaster.TagNamePropertyHandler.Instance.SetValue(this, value);
			}
		}
	
		/// <summary>
		/// TagName domain property value handler.
		/// </summary>
		internal sealed class TagNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::RalvoLin.TagParseLanguage.ParseMaster, string>
		{
			/// <summary>
			/// Private constructor - only a single instance of this class should exist.
			/// </summary>
			private TagNamePropertyHandler()
			{
				// No-op to ensure only a single instance of this class is ever created
			}
			
			///<summary>
			/// Singleton instance.
			/// </summary>
			public static readonly TagNamePropertyHandler Instance = new TagNamePropertyHandler();
			
			/// <summary>
			/// Gets the DomainPropertyInfo instance identifying the property that this class handles. Must not return null.
			/// </summary>
			/// <returns>The domain property id.</returns>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::RalvoLin.TagParseLanguage.ParseMaster.TagNameDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of TagName in the given ParseMaster element.
			/// </summary>
			/// <param name="element">The ParseMaster instance whose property value is to be retrieved.</param>
			/// <returns>String containing the property value.</returns>
			public sealed override string GetValue(global::RalvoLin.TagParseLanguage.ParseMaster element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.tagNamePropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of TagName in the given ParseMaster element.
			/// </summary>
			/// <param name="element">The ParseMaster instance whose property value is to be set.</param>
			/// <param name="newValue">string containing the new value for the property.</param>
			public sealed override void SetValue(global::RalvoLin.TagParseLanguage.ParseMaster element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.tagNamePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion 
	
		#region MessageLength domain property code

		/// <summary>
		/// MessageLength domain property id.
		/// </summary>
		public static readonly global::System.Guid MessageLengthDomainPropertyId = new global::System.Guid(0x8d3c237a, 0x9ecb, 0x4136, 0xaa, 0x96, 0x14, 0x2c, 0xea, 0x2c, 0xa2, 0x6b);
		
		/// <summary>
		/// Storage for MessageLength.
		/// </summary>
		private int messageLengthPropertyStorage = 25;
		
		/// <summary>
		/// Gets or sets the value of MessageLength.
		/// </summary>
		/// <value>Mandatory int.</value>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.ParseMaster/MessageLength.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8d3c237a-9ecb-4136-aa96-142cea2ca26b")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.ParseMaster/MessageLength.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(25)]
		public int MessageLength
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.messageLengthPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::RalvoLin.TagParseLanguage.ParseMaster.MessageLengthPropertyHandler.Instance.SetValue(this, value);
			}
		}
	
		/// <summary>
		/// MessageLength domain property value handler.
		/// </summary>
		internal sealed class MessageLengthPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::RalvoLin.TagParseLanguage.ParseMaster, int>
		{
			/// <summary>
			/// Private constructor - only a single instance of this class should exist.
			/// </summary>
			private MessageLengthPropertyHandler()
			{
				// No-op to ensure only a single instance of this class is ever created
			}
			
			///<summary>
			/// Singleton instance.
			/// </summary>
			public static readonly MessageLengthPropertyHandler Instance = new MessageLengthPropertyHandler();
			
			/// <summary>
			/// Gets the DomainPropertyInfo instance identifying the property that this class handles. Must not return null.
			/// </summary>
			/// <returns>The domain property id.</returns>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::RalvoLin.TagParseLanguage.ParseMaster.MessageLengthDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of MessageLength in the given ParseMaster element.
			/// </summary>
			/// <param name="element">The ParseMaster instance whose property value is to be retrieved.</param>
			/// <returns>Int32 containing the property value.</returns>
			public sealed override int GetValue(global::RalvoLin.TagParseLanguage.ParseMaster element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.messageLengthPropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of MessageLength in the given ParseMaster element.
			/// </summary>
			/// <param name="element">The ParseMaster instance whose property value is to be set.</param>
			/// <param name="newValue">Int32 containing the new value for the property.</param>
			public sealed override void SetValue(global::RalvoLin.TagParseLanguage.ParseMaster element, int newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.messageLengthPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion 
	
		#region Navigation properties
		/// <summary>
		/// Gets or sets the related TagParse instance via the TagParseHasParseMaster relationship.
		/// </summary>
		/// <value>
		/// TagParse instance that is related, or <c>null</c> if no related TagParse instance exists at this time.
		/// </value>
		public virtual global::RalvoLin.TagParseLanguage.TagParse TagParse
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, TagParseHasParseMaster.ParseMasterDomainRoleId) as global::RalvoLin.TagParseLanguage.TagParse;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, TagParseHasParseMaster.ParseMasterDomainRoleId, value);
			}
		}
		/// <summary>
		/// Gets the list of related Decoder instances via the ParseMasterReferencesDecoders relationship.
		/// </summary>
		/// <value>
		///  collection of Decoder instances that are related. The collection may be empty depending on the cardinality and if related instances exist.
		/// </value>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::RalvoLin.TagParseLanguage.Decoder> Decoders
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::RalvoLin.TagParseLanguage.Decoder>(this, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
			}
		}
		#endregion
		#region Validation methods
		
		/// <summary>
		/// Validates the multiplicity of the ParseMasterReferencesDecoders relationship.
		/// </summary>
		/// <param name="context">Validation context.</param>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Save | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu)]
		private void ValidateParseMasterMultiplicity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			if (this.Decoders.Count == 0)
			{
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Warning, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "ParseMaster", "", "Decoders"), "DSL0001", this);
			}
		}
		/// <summary>
		/// Validates that a gap does not exist between decoders and that the parse can successfully complete.
		/// </summary>
		/// <param name="vc">Validation context.</param>
	    [global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Save | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Load)]
		private void CheckForGap(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext vc)
	    {
	    	System.Linq.IOrderedEnumerable<Decoder> decoders = Decoders.OrderBy(dec => dec.StartPoint);
	    	if (!decoders.Any())
	    		return;
	    	Decoder prev_decoder = decoders.First();
	    	
	    	foreach(RalvoLin.TagParseLanguage.Decoder decoder in decoders)
	    	{
	    		if (decoder != prev_decoder && decoder.StartPoint != prev_decoder.StartPoint + prev_decoder.Length)
	    		{
	    			vc.LogMessage(decoder.DecoderName + "'s start point is after " + prev_decoder.DecoderName + "'s end point(" + (prev_decoder.StartPoint+prev_decoder.Length) + ")", "TP001");
	    		}
	    		prev_decoder = decoder;
	    	}
	    	if ((decoders.Last().Length+decoders.Last().StartPoint) != this.MessageLength)
	    		vc.LogMessage("A gap exists between the end of " + decoders.Last().DecoderName + " and the end of the message", "TP002");
	    }
		#endregion
	}
	#endregion
}

#pragma warning restore 1591
