/*
 * Defines the embedding relationship that makes a ParseMaster part of a TagParse, with exactly one
 * ParseMaster per TagParse and one TagParse per ParseMaster. Each link stores its two ends under
 * fixed role ids, and the TagParse and ParseMaster properties read and write those ends through
 * DomainRoleInfo. The static helpers answer questions from either end: the element at the opposite
 * end, the single link from one side, or the links between a given pair. The ParseMaster role
 * propagates delete and copy, so an embedded ParseMaster follows its owning TagParse when that
 * owner is deleted or copied.
 */
namespace RalvoLin.TagParseLanguage
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling.Design;
	
	/// <summary>
	/// Represents the made up of relationship from TagParse to ParseMaster.
	/// </summary>
	[CLSCompliant(true)]
	[DomainRelationship(IsEmbedding = true)]
	[DomainObjectId("95d19ede-c415-4cea-bae9-495ea71a8c41")]
	[DisplayNameResource("RalvoLin.TagParseLanguage.TagParseHasParseMaster.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("RalvoLin.TagParseLanguage.TagParseHasParseMaster.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	public class TagParseHasParseMaster : ElementLink
	{
		#region Explicitly specified domain role ids for the links
		/// <summary>
		/// Ids to explicitly specify instead of using the ones calculated
		/// based on the name of this relationship class and the names of the roles
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x95d19ede, 0xc415, 0x4cea, 0xba, 0xe9, 0x49, 0x5e, 0xa7, 0x1a, 0x8c, 0x41);
		/// <summary>
		/// Identifies the TagParse end of every link. The first constructor, the TagParse property
		/// and all helpers that start from a TagParse pass this id to DomainRoleInfo.
		/// </summary>
		public static readonly Guid TagParseDomainRoleId = new Guid(0xfbc6e7bf, 0x609c, 0x45fc, 0xa7, 0x7d, 0x88, 0x0c, 0xc8, 0xee, 0x2e, 0x37);
		/// <summary>
		/// Identifies the ParseMaster end. The ParseMaster property and the helpers that start from
		/// a ParseMaster look that end up by this id.
		/// </summary>
		public static readonly Guid ParseMasterDomainRoleId = new Guid(0xe55f17f3, 0x7294, 0x4ac2, 0xae, 0xfe, 0x23, 0xdd, 0x24, 0x6c, 0x7b, 0xe5);
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a new instance of the TagParseHasParseMaster class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The constructor warning is not relevant since the link adds itself to the partition")]
		public TagParseHasParseMaster(TagParse source, ParseMaster target)
		: base((source != null ? source.Partition : null), 
			new RoleAssignment[] {
			new RoleAssignment(TagParseDomainRoleId, source),
			new RoleAssignment(ParseMasterDomainRoleId, target) }
		, null)
		{
		}
		
		/// <summary>
		/// Creates a new instance of the TagParseHasParseMaster class.
		/// </summary>
		public TagParseHasParseMaster(Store store, params RoleAssignment[] roleAssignments)
		:base((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the TagParseHasParseMaster class.
		/// </summary>
		public TagParseHasParseMaster(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		:base((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// Creates a new instance of the TagParseHasParseMaster class.
		/// </summary>
		public TagParseHasParseMaster(Partition partition, params RoleAssignment[] roleAssignments)
		:base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the TagParseHasParseMaster class.
		/// </summary>
		public TagParseHasParseMaster(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		:base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Relationship properties
		/// <summary>
		/// [Description("TagParse to ParseMaster")]
		/// </summary>
		[DomainObjectId("fbc6e7bf-609c-45fc-a77d-880cc8ee2e37")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="ParseMaster", PropertyDisplayNameKey="RalvoLin.TagParseLanguage.TagParseHasParseMaster/TagParse.PropertyDisplayName", Multiplicity=Multiplicity.One)]
		[DisplayNameResource("RalvoLin.TagParseLanguage.TagParseHasParseMaster/TagParse.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("RalvoLin.TagParseLanguage.TagParseHasParseMaster/TagParse.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		public virtual global::RalvoLin.TagParseLanguage.TagParse TagParse
		{
			[DebuggerStepThrough]
			get
			{
				// Reads the element that plays the TagParse role on this link. The cast is direct,
				// so any other type in that role would throw InvalidCastException.
				return (global::RalvoLin.TagParseLanguage.TagParse)((global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, TagParseDomainRoleId)));
			}
			
			[DebuggerStepThrough]
			set
			{
				// Re-points the TagParse end of this existing link to value. The ParseMaster end
				// is left as it is.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, TagParseDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the related link instance for a role player.
		/// </summary>
		[DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.TagParse GetTagParse(global::RalvoLin.TagParseLanguage.ParseMaster element)
		{
			// Starts from the ParseMaster role that element plays and returns the element at the
			// opposite end, its owning TagParse. The as cast gives null, not an exception, when
			// the result is not a TagParse.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, ParseMasterDomainRoleId) as global::RalvoLin.TagParseLanguage.TagParse;
		}

		/// <summary>
		/// Sets a new related instance for a role player.
		/// </summary>
		[DebuggerStepThrough]
		public static void SetTagParse(global::RalvoLin.TagParseLanguage.ParseMaster element, global::RalvoLin.TagParseLanguage.TagParse newTagParse)
		{
			// Makes newTagParse the owner of element through this relationship, working from the
			// ParseMaster end.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, ParseMasterDomainRoleId, newTagParse);
		}

		/// <summary>
		/// [Description("ParseMaster to TagParse")]
		/// </summary>
		[DomainObjectId("e55f17f3-7294-4ac2-aefe-23dd246c7be5")]
		[DisplayNameResource("RalvoLin.TagParseLanguage.TagParseHasParseMaster/ParseMaster.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="TagParse", PropertyDisplayNameKey="RalvoLin.TagParseLanguage.TagParseHasParseMaster/ParseMaster.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=true, Multiplicity=Multiplicity.One)]
		[DescriptionResource("RalvoLin.TagParseLanguage.TagParseHasParseMaster/ParseMaster.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		public virtual global::RalvoLin.TagParseLanguage.ParseMaster ParseMaster
		{
			[DebuggerStepThrough]
			get
			{
				// Reads the ParseMaster end of this link with a direct cast, so any other type in
				// that role would throw.
				return (global::RalvoLin.TagParseLanguage.ParseMaster)((global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, ParseMasterDomainRoleId)));
			}
			
			[DebuggerStepThrough]
			set
			{
				// Re-points the ParseMaster end of this link. The TagParse end stays unchanged.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, ParseMasterDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the related link instance for a role player.
		/// </summary>
		[DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.ParseMaster GetParseMaster(global::RalvoLin.TagParseLanguage.TagParse element)
		{
			// Mirror of GetTagParse. It starts at the TagParse role and returns the ParseMaster
			// that element embeds, or null through the as cast when the result is not a
			// ParseMaster.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, TagParseDomainRoleId) as global::RalvoLin.TagParseLanguage.ParseMaster;
		}

		/// <summary>
		/// Sets a new related instance for a role player.
		/// </summary>
		[DebuggerStepThrough]
		public static void SetParseMaster(global::RalvoLin.TagParseLanguage.TagParse element, global::RalvoLin.TagParseLanguage.ParseMaster newParseMaster)
		{
			// Sets the ParseMaster embedded by element, working from the TagParse end.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, TagParseDomainRoleId, newParseMaster);
		}
		#endregion // Relationship properties
		#region Relationship static helpers
		/// <summary>
		/// Gets the link to a role player over this specific relationship where the role player is in the linkedElementRole.
		/// </summary>
		[DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.TagParseHasParseMaster GetLinkToParseMaster(global::RalvoLin.TagParseLanguage.TagParse tagParseInstance)
		{
		  // Collects every link in which tagParseInstance plays the TagParse role. Because that
		  // role has multiplicity One, the list is expected to hold zero or one entry.
		  global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster>(tagParseInstance, global::RalvoLin.TagParseLanguage.TagParseHasParseMaster.TagParseDomainRoleId);
	
			// The assertion runs only in debug builds. In release builds the method goes on
			// regardless and returns the first link whatever the count.
			Debug.Assert(links.Count <= 1, "Multiplicity of TagParse not obeyed.");
			
			// A TagParse with no link to any ParseMaster yields null, not an exception.
			if (links.Count == 0)
			{
				return null;
			}

			return links[0];
		}

		/// <summary>
		/// Gets the link to a role player over this specific relationship where the role player is in the linkedElementRole.
		/// </summary>
		[DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.TagParseHasParseMaster GetLinkToTagParse(global::RalvoLin.TagParseLanguage.ParseMaster parseMasterInstance)
		{
		  // Same lookup from the other side: the links in which parseMasterInstance plays the
		  // ParseMaster role, which multiplicity One limits to at most one.
		  global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster>(parseMasterInstance, global::RalvoLin.TagParseLanguage.TagParseHasParseMaster.ParseMasterDomainRoleId);
	
			// This is a debug-only check, as in GetLinkToParseMaster. After it, the first link is
			// returned whatever the count.
			Debug.Assert(links.Count <= 1, "Multiplicity of ParseMaster not obeyed.");
			
			if (links.Count == 0)
			{
				return null;
			}

			return links[0];
		}

		/// <summary>
		/// Gets all links over this relationship for instances which ar in the given role.
		/// </summary>
		[DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster> GetLinks(global::RalvoLin.TagParseLanguage.TagParse source, global::RalvoLin.TagParseLanguage.ParseMaster target)
		{
			// Unlike GetLink, this gathers every matching link instead of stopping at the first.
			// With multiplicity One on the TagParse role, the result has zero or one element.
			List<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster> allLinks = new List<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster>();
			// Only links whose TagParse end is source are scanned; the loop then filters them by
			// their ParseMaster end.
			global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster>(source, TagParseDomainRoleId);
	
			foreach (TagParseHasParseMaster link in links)
			{
			  // The test calls Equals on target, so target must not be null. For example, a
			  // TagParse linked to ParseMaster A returns one link when asked with A and an empty
			  // collection when asked with B.
			  if(target.Equals(link.ParseMaster))
				allLinks.Add(link);
			}
			// The result is a new list wrapped read-only, so it is a snapshot: links added or
			// deleted later do not appear in it.
			return allLinks.AsReadOnly();
		}

		/// <summary>
		/// Gets a first link over this relationship for instances which are in the given role.
		/// </summary>
		[DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.TagParseHasParseMaster GetLink(global::RalvoLin.TagParseLanguage.TagParse source, global::RalvoLin.TagParseLanguage.ParseMaster target)
		{
			// Scans the same source links as GetLinks, but returns as soon as one matches.
			global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.TagParseHasParseMaster>(source, TagParseDomainRoleId);
			foreach (global::RalvoLin.TagParseLanguage.TagParseHasParseMaster link in links)
			{
			  // Equals is called on target here as well, so a null target fails on the first link.
			  if(target.Equals(link.ParseMaster))
				  return link;
			}
			// Null when source has no link to target, including when source has no ParseMaster at
			// all.
			return null;
		}
		#endregion
}
}
