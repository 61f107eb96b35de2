/*
 * Defines the domain relationship whose links join a ParseMaster, in the source role, to a
 * Decoder, in the target role, inside a modeling store. A link instance keeps no fields of its
 * own: both role players are read and written through DomainRoleInfo using the two role Guids,
 * which repeat the ids in the role attributes. The static helpers walk the relationship from
 * either end: from a ParseMaster to its Decoders or links, from a Decoder to its ParseMaster or
 * single link, and from a source and target pair to the links between them. Warning 1591, missing
 * XML comments, is silenced for the whole file.
 */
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

		/// <summary>
		/// Creates the link in the source element's partition, giving source the ParseMaster role
		/// and target the Decoder role. The role Guid fields are static, so they are already set
		/// when this runs, although they are declared further down.
		/// </summary>
		public ParseMasterReferencesDecoders(global::RalvoLin.TagParseLanguage.ParseMaster source, global::RalvoLin.TagParseLanguage.Decoder target)
			:
				base((source == null ? null : source.Partition), new Microsoft.VisualStudio.Modeling.RoleAssignment(ParseMasterReferencesDecoders.ParseMasterDomainRoleId, source), new Microsoft.VisualStudio.Modeling.RoleAssignment(ParseMasterReferencesDecoders.DecoderDomainRoleId, target))
		{
		}


		/// <summary>
		/// Creates the link in the store's default partition; the role assignments passed in decide
		/// which elements play each role.
		/// </summary>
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
				// Looks up whichever element plays the ParseMaster role of this link and casts it;
				// an element of another type would make the cast throw, while null passes through
				// as null.
				return (global::RalvoLin.TagParseLanguage.ParseMaster)Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Moves this link's source end to the given ParseMaster through the store, rather
				// than creating a new link.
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
			// Starts from the Decoder side: asks for the element linked to it through the Decoder
			// role and uses as, so no link and a player of another type both yield null.
			return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, DecoderDomainRoleId) as global::RalvoLin.TagParseLanguage.ParseMaster;
		}

		/// <summary>
		/// Sets the ParseMaster property value.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetParseMaster(global::RalvoLin.TagParseLanguage.Decoder element, global::RalvoLin.TagParseLanguage.ParseMaster newParseMaster)
		{
			// Sets the ParseMaster at the other end of the Decoder's link, keyed by the Decoder
			// role just as the getter above is.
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
				// Same lookup as the ParseMaster getter, but for the target end of this link.
				return (global::RalvoLin.TagParseLanguage.Decoder)Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, ParseMasterReferencesDecoders.DecoderDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Moves this link's target end to the given Decoder.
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
			// Builds a new collection object on each call, bound to the element and to the
			// ParseMaster role, so the element is treated as the source and the Decoders at the
			// far ends are what it holds.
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
		// Returns the link objects for every link in which the given ParseMaster plays the source
		// role, rather than the Decoders at their far ends.
		return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>(parseMasterInstance, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
		}

		/// <summary>
		/// Gets a <see cref="ParseMasterReferencesDecoders"/> links relating to a <see cref="global::RalvoLin.TagParseLanguage.Decoder"/>  instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders GetLinkToParseMaster(global::RalvoLin.TagParseLanguage.Decoder decoderInstance)
		{
			// Collects every link in which this Decoder plays the target role; the attributes give
			// that role a multiplicity of One, so at most one link is expected.
			global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>(decoderInstance, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.DecoderDomainRoleId);
			// Debug.Assert runs only in builds with DEBUG defined, so elsewhere a second link
			// raises nothing and the first is returned.
			global::System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of Decoder not obeyed.");
			// Zero links give null; one or more give the link at index 0.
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
			// Gathers matches into a fresh list, so the caller gets its own result; if several
			// links join the same pair, all of them are returned in the order GetElementLinks
			// lists them.
			System.Collections.Generic.List<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> result = new System.Collections.Generic.List<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>();
			global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>(source, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
			foreach (global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders link in links)
			{
				// Equals is called on target, so target must not be null; a source with no links,
				// or with none to this target, leaves the list empty.
				if (target.Equals(link.Decoder))
				{
					result.Add(link);
				}
			}
		
			// AsReadOnly wraps the list so callers cannot add or remove entries through the
			// returned collection.
			return result.AsReadOnly();
		}

		/// <summary>
		/// Gets a <see cref="ParseMasterReferencesDecoders"/> link relating to <see cref="global::RalvoLin.TagParseLanguage.ParseMaster"/>  source 
		///  and <see cref="global::RalvoLin.TagParseLanguage.Decoder"/>  target.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders GetLink(global::RalvoLin.TagParseLanguage.ParseMaster source, global::RalvoLin.TagParseLanguage.Decoder target)
		{
		// Scans the source's links in the order GetElementLinks lists them and stops at the first
		// one whose Decoder equals target, so with duplicate links only that first one is
		// returned.
		global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders>(source, global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.ParseMasterDomainRoleId);
		foreach (global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders link in links)
		{
			if (target.Equals(link.Decoder))
			{
				return link;
			}
		}
		
		// No link from source reaches target.
		return null;
		}
		#endregion
	}		
	#endregion
}

#pragma warning restore 1591
