#pragma warning disable 1591

namespace RalvoLin.TagParseLanguage
{
	#region Decoder domain class
	/// <summary>
	/// ClassDescriptor for Decoder
	/// DomainObjectId: dcc7931c-dda2-4691-91ac-425afd2d880d
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("dcc7931c-dda2-4691-91ac-425afd2d880d")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.Decoder.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.Decoder.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Validation.ValidationState(global::Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	[global::System.CLSCompliant(true)]
	public class Decoder : global::Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor, domain class id

		/// <summary>
		/// DomainClass id for Decoder.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xdcc7931c, 0xdda2, 0x4691, 0x91, 0xac, 0x42, 0x5a, 0xfd, 0x2d, 0x88, 0xd);
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="store"><see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where new element is created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to be set after construction.</param>
		public Decoder(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition"><see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to be set after construction.</param>
		public Decoder(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}		
		#endregion
	
		#region StartPoint domain property code

		/// <summary>
		/// StartPoint domain property id.
		/// </summary>
		public static readonly global::System.Guid StartPointDomainPropertyId = new global::System.Guid(0x489d8229, 0x9f82, 0x4889, 0xa4, 0xc5, 0x55, 0x62, 0x44, 0x7d, 0x34, 0x39);
		
		/// <summary>
		/// Storage for StartPoint.
		/// </summary>
		private int startPointPropertyStorage;
		
		/// <summary>
		/// Gets or sets the value of StartPoint.
		/// </summary>
		/// <value>Mandatory int.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.Decoder/StartPoint.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.Decoder/StartPoint.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("489d8229-9f82-4889-a4c5-5562447d3439")]
		public int StartPoint
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.startPointPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::RalvoLin.TagParseLanguage.Decoder.StartPointPropertyHandler.Instance.SetValue(this, value);
			}
		}
	
		/// <summary>
		/// StartPoint domain property value handler.
		/// </summary>
		internal sealed class StartPointPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::RalvoLin.TagParseLanguage.Decoder, int>
		{
			/// <summary>
			/// Private constructor - only a single instance of this class should exist.
			/// </summary>
			private StartPointPropertyHandler()
			{
				// No-op to ensure only a single instance of this class is ever created
			}
			
			///<summary>
			/// Singleton instance.
			/// </summary>
			public static readonly StartPointPropertyHandler Instance = new StartPointPropertyHandler();
			
			/// <summary>
			/// Gets the DomainPropertyInfo instance identifying the property that this class handles. Must not return null.
			/// </summary>
			/// <returns>The domain property id.</returns>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::RalvoLin.TagParseLanguage.Decoder.StartPointDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of StartPoint in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be retrieved.</param>
			/// <returns>Int32 containing the property value.</returns>
			public sealed override int GetValue(global::RalvoLin.TagParseLanguage.Decoder element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.startPointPropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of StartPoint in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be set.</param>
			/// <param name="newValue">Int32 containing the new value for the property.</param>
			public sealed override void SetValue(global::RalvoLin.TagParseLanguage.Decoder element, int newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.startPointPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion 
	
		#region Length domain property code

		/// <summary>
		/// Length domain property id.
		/// </summary>
		public static readonly global::System.Guid LengthDomainPropertyId = new global::System.Guid(0x8eae0f65, 0x4355, 0x45b4, 0x87, 0x42, 0xf8, 0x51, 0x85, 0x58, 0xef, 0xa1);
		
		/// <summary>
		/// Storage for Length.
		/// </summary>
		private int lengthPropertyStorage = 1;
		
		/// <summary>
		/// Gets or sets the value of Length.
		/// </summary>
		/// <value>Mandatory int.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.Decoder/Length.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.Decoder/Length.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("8eae0f65-4355-45b4-8742-f8518558efa1")]
		[global::System.ComponentModel.DefaultValue(1)]
		public int Length
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.lengthPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::RalvoLin.TagParseLanguage.Decoder.LengthPropertyHandler.Instance.SetValue(this, value);
			}
		}
	
		/// <summary>
		/// Length domain property value handler.
		/// </summary>
		internal sealed class LengthPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::RalvoLin.TagParseLanguage.Decoder, int>
		{
			/// <summary>
			/// Private constructor - only a single instance of this class should exist.
			/// </summary>
			private LengthPropertyHandler()
			{
				// No-op to ensure only a single instance of this class is ever created
			}
			
			///<summary>
			/// Singleton instance.
			/// </summary>
			public static readonly LengthPropertyHandler Instance = new LengthPropertyHandler();
			
			/// <summary>
			/// Gets the DomainPropertyInfo instance identifying the property that this class handles. Must not return null.
			/// </summary>
			/// <returns>The domain property id.</returns>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::RalvoLin.TagParseLanguage.Decoder.LengthDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of Length in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be retrieved.</param>
			/// <returns>Int32 containing the property value.</returns>
			public sealed override int GetValue(global::RalvoLin.TagParseLanguage.Decoder element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.lengthPropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of Length in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be set.</param>
			/// <param name="newValue">Int32 containing the new value for the property.</param>
			public sealed override void SetValue(global::RalvoLin.TagParseLanguage.Decoder element, int newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				int oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.lengthPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion 
	
		#region DecodeMethod domain property code

		/// <summary>
		/// DecodeMethod domain property id.
		/// </summary>
		public static readonly global::System.Guid DecodeMethodDomainPropertyId = new global::System.Guid(0xc4271f5d, 0xfa3d, 0x4755, 0xa2, 0xf6, 0x56, 0x5c, 0xa6, 0xdc, 0x98, 0x81);
		
		/// <summary>
		/// Storage for DecodeMethod.
		/// </summary>
		private global::RalvoLin.TagParseLanguage.ValidDecodeMethods decodeMethodPropertyStorage = global::RalvoLin.TagParseLanguage.ValidDecodeMethods.Long4Byte;
		
		/// <summary>
		/// Gets or sets the value of DecodeMethod.
		/// </summary>
		/// <value>Mandatory ValidDecodeMethods.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.Decoder/DecodeMethod.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.Decoder/DecodeMethod.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("c4271f5d-fa3d-4755-a2f6-565ca6dc9881")]
		[global::System.ComponentModel.DefaultValue(global::RalvoLin.TagParseLanguage.ValidDecodeMethods.Long4Byte)]
		public global::RalvoLin.TagParseLanguage.ValidDecodeMethods DecodeMethod
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.decodeMethodPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::RalvoLin.TagParseLanguage.Decoder.DecodeMethodPropertyHandler.Instance.SetValue(this, value);
			}
		}
	
		/// <summary>
		/// DecodeMethod domain property value handler.
		/// </summary>
		internal sealed class DecodeMethodPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::RalvoLin.TagParseLanguage.Decoder, global::RalvoLin.TagParseLanguage.ValidDecodeMethods>
		{
			/// <summary>
			/// Private constructor - only a single instance of this class should exist.
			/// </summary>
			private DecodeMethodPropertyHandler()
			{
				// No-op to ensure only a single instance of this class is ever created
			}
			
			///<summary>
			/// Singleton instance.
			/// </summary>
			public static readonly DecodeMethodPropertyHandler Instance = new DecodeMethodPropertyHandler();
			
			/// <summary>
			/// Gets the DomainPropertyInfo instance identifying the property that this class handles. Must not return null.
			/// </summary>
			/// <returns>The domain property id.</returns>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::RalvoLin.TagParseLanguage.Decoder.DecodeMethodDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of DecodeMethod in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be retrieved.</param>
			/// <returns>ValidDecodeMethods containing the property value.</returns>
			public sealed override global::RalvoLin.TagParseLanguage.ValidDecodeMethods GetValue(global::RalvoLin.TagParseLanguage.Decoder element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.decodeMethodPropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of DecodeMethod in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be set.</param>
			/// <param name="newValue">ValidDecodeMethods containing the new value for the property.</param>
			public sealed override void SetValue(global::RalvoLin.TagParseLanguage.Decoder element, global::RalvoLin.TagParseLanguage.ValidDecodeMethods newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				global::RalvoLin.TagParseLanguage.ValidDecodeMethods oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.decodeMethodPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion 
	
		#region Type domain property code

		/// <summary>
		/// Type domain property id.
		/// </summary>
		public static readonly global::System.Guid TypeDomainPropertyId = new global::System.Guid(0x1bb5b973, 0xd46b, 0x458e, 0xb2, 0x9a, 0xfe, 0xab, 0x08, 0x4c, 0x35, 0xfa);
		
		/// <summary>
		/// Storage for Type.
		/// </summary>
		private string typePropertyStorage = "string";
		
		/// <summary>
		/// Gets or sets the value of Type.
		/// </summary>
		/// <value>Mandatory string.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.Decoder/Type.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.Decoder/Type.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("1bb5b973-d46b-458e-b29a-feab084c35fa")]
		[global::System.ComponentModel.DefaultValue("string")]
		public string Type
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.typePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::RalvoLin.TagParseLanguage.Decoder.TypePropertyHandler.Instance.SetValue(this, value);
			}
		}
	
		/// <summary>
		/// Type domain property value handler.
		/// </summary>
		internal sealed class TypePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::RalvoLin.TagParseLanguage.Decoder, string>
		{
			/// <summary>
			/// Private constructor - only a single instance of this class should exist.
			/// </summary>
			private TypePropertyHandler()
			{
				// No-op to ensure only a single instance of this class is ever created
			}
			
			///<summary>
			/// Singleton instance.
			/// </summary>
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();
			
			/// <summary>
			/// Gets the DomainPropertyInfo instance identifying the property that this class handles. Must not return null.
			/// </summary>
			/// <returns>The domain property id.</returns>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::RalvoLin.TagParseLanguage.Decoder.TypeDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of Type in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be retrieved.</param>
			/// <returns>String containing the property value.</returns>
			public sealed override string GetValue(global::RalvoLin.TagParseLanguage.Decoder element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.typePropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of Type in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be set.</param>
			/// <param name="newValue">string containing the new value for the property.</param>
			public sealed override void SetValue(global::RalvoLin.TagParseLanguage.Decoder element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion 
	
		#region DecoderName domain property code

		/// <summary>
		/// DecoderName domain property id.
		/// </summary>
		public static readonly global::System.Guid DecoderNameDomainPropertyId = new global::System.Guid(0x754b02fd, 0x2446, 0x41c5, 0x84, 0x21, 0xbf, 0xff, 0xeb, 0x65, 0x8c, 0xd5);
		
		/// <summary>
		/// Storage for DecoderName.
		/// </summary>
		private string decoderNamePropertyStorage = string.Empty;
		
		/// <summary>
		/// Gets or sets the value of DecoderName.
		/// </summary>
		/// <value>Mandatory string.</value>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("RalvoLin.TagParseLanguage.Decoder/DecoderName.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("RalvoLin.TagParseLanguage.Decoder/DecoderName.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("754b02fd-2446-41c5-8421-bfffeb658cd5")]
		public string DecoderName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.decoderNamePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::RalvoLin.TagParseLanguage.Decoder.DecoderNamePropertyHandler.Instance.SetValue(this, value);
			}
		}
	
		/// <summary>
		/// DecoderName domain property value handler.
		/// </summary>
		internal sealed class DecoderNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::RalvoLin.TagParseLanguage.Decoder, string>
		{
			/// <summary>
			/// Private constructor - only a single instance of this class should exist.
			/// </summary>
			private DecoderNamePropertyHandler()
			{
				// No-op to ensure only a single instance of this class is ever created
			}
			
			///<summary>
			/// Singleton instance.
			/// </summary>
			public static readonly DecoderNamePropertyHandler Instance = new DecoderNamePropertyHandler();
			
			/// <summary>
			/// Gets the DomainPropertyInfo instance identifying the property that this class handles. Must not return null.
			/// </summary>
			/// <returns>The domain property id.</returns>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return global::RalvoLin.TagParseLanguage.Decoder.DecoderNameDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the value of DecoderName in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be retrieved.</param>
			/// <returns>String containing the property value.</returns>
			public sealed override string GetValue(global::RalvoLin.TagParseLanguage.Decoder element)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.decoderNamePropertyStorage;
			}
			
			/// <summary>
			/// Sets the value of DecoderName in the given Decoder element.
			/// </summary>
			/// <param name="element">The Decoder instance whose property value is to be set.</param>
			/// <param name="newValue">string containing the new value for the property.</param>
			public sealed override void SetValue(global::RalvoLin.TagParseLanguage.Decoder element, string newValue)
			{
				if (element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.decoderNamePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion 
	
		#region Navigation properties
		/// <summary>
		/// Gets or sets the related TagParse instance via the TagParseHasDecoders relationship.
		/// </summary>
		/// <value>
		/// TagParse instance that is related, or <c>null</c> if no related TagParse instance exists at this time.
		/// </value>
		public virtual global::RalvoLin.TagParseLanguage.TagParse TagParse
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, TagParseHasDecoders.DecoderDomainRoleId) as global::RalvoLin.TagParseLanguage.TagParse;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, TagParseHasDecoders.DecoderDomainRoleId, value);
			}
		}
		/// <summary>
		/// Gets or sets the related ParseMaster instance via the ParseMasterReferencesDecoders relationship.
		/// </summary>
		/// <value>
		/// ParseMaster instance that is related, or <c>null</c> if no related ParseMaster instance exists at this time.
		/// </value>
		public virtual global::RalvoLin.TagParseLanguage.ParseMaster ParseMaster
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, ParseMasterReferencesDecoders.DecoderDomainRoleId) as global::RalvoLin.TagParseLanguage.ParseMaster;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, ParseMasterReferencesDecoders.DecoderDomainRoleId, value);
			}
		}
		#endregion
		#region Validation methods
		
		/// <summary>
		/// Validates the multiplicity of the ParseMasterReferencesDecoders relationship.
		/// </summary>
		/// <param name="context">Validation context.</param>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Save | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu)]
		private void ValidateDecoderMultiplicity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			if (this.ParseMaster == null)
			{
				context.LogViolation(global::Microsoft.VisualStudio.Modeling.Validation.ViolationType.Warning, string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "Decoder", "", "ParseMaster"), "DSL0001", this);
			}
		}
		#endregion
	}
	#endregion
}

#pragma warning restore 1591
