/*
 * Defines the embedding relationship by which a TagParse owns its Decoders. The TagParse role
 * allows one or more Decoders, while each Decoder belongs to exactly one TagParse. The role
 * properties read and write a link's two ends through DomainRoleInfo using the fixed role ids.
 * GetDecoders exposes an owner's decoders as a collection, and the static helpers find the owner
 * or owning link of a Decoder, all decoder links of a TagParse, or the links between one TagParse
 * and one Decoder. The Decoder role propagates delete and copy, so a Decoder is deleted or copied
 * along with its TagParse.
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
	/// Represents the made up of relationship from TagParse to Decoders.
	/// </summary>
	[DescriptionResource("RalvoLin.TagParseLanguage.TagParseHasDecoders.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("1926fcd0-9d3c-475b-9571-8f4dec9de2c4")]
	[DomainRelationship(IsEmbedding = true)]
	[CLSCompliant(true)]
	[DisplayNameResource("RalvoLin.TagParseLanguage.TagParseHasDecoders.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	public class TagParseHasDecoders : ElementLink
	{
		#region Explicitly specified domain role ids for the links
		/// <summary>
		/// Ids to explicitly specify instead of using the ones calculated
		/// based on the name of this relationship class and the names of the roles
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x1926fcd0, 0x9d3c, 0x475b, 0x95, 0x71, 0x8f, 0x4d, 0xec, 0x9d, 0xe2, 0xc4);
		/// <summary>
		/// Identifies the owning TagParse end. The first constructor, GetDecoders and the helpers
		/// that start from a TagParse all use this id.
		/// </summary>
		public static readonly Guid TagParseDomainRoleId = new Guid(0xae0e90f6, 0x3723, 0x4aeb, 0x83, 0xe7, 0xae, 0x9b, 0x55, 0x29, 0x1c, 0xd3);
		/// <summary>
		/// Identifies the Decoder end. The Decoder property and the helpers that start from a
		/// Decoder look that end up by this id.
		/// </summary>
		public static readonly Guid DecoderDomainRoleId = new Guid(0x26f8ebf0, 0x9ade, 0x4241, 0x84, 0x35, 0x5b, 0x9a, 0xe1, 0x37, 0xe7, 0xb4);
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a new instance of the TagParseHasDecoders class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The constructor warning is not relevant since the link adds itself to the partition")]
		public TagParseHasDecoders(TagParse source, Decoder target)
		: base((source != null ? source.Partition : null), 
			new RoleAssignment[] {
			new RoleAssignment(TagParseDomainRoleId, source),
			new RoleAssignment(DecoderDomainRoleId, target) }
		, null)
		{
		}
		
		/// <summary>
		/// Creates a new instance of the TagParseHasDecoders class.
		/// </summary>
		public TagParseHasDecoders(Store store, params RoleAssignment[] roleAssignments)
		:base((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the TagParseHasDecoders class.
		/// </summary>
		public TagParseHasDecoders(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		:base((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// Creates a new instance of the TagParseHasDecoders class.
		/// </summary>
		public TagParseHasDecoders(Partition partition, params RoleAssignment[] roleAssignments)
		:base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the TagParseHasDecoders class.
		/// </summary>
		public TagParseHasDecoders(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		:base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Relationship properties
		/// <summary>
		/// [Description("TagParse to Decoders")]
		/// </summary>
		[DisplayNameResource("RalvoLin.TagParseLanguage.TagParseHasDecoders/TagParse.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("RalvoLin.TagParseLanguage.TagParseHasDecoders/TagParse.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("ae0e90f6-3723-4aeb-83e7-ae9b55291cd3")]
		[DomainRole(DomainRoleOrder.Source, PropertyName="Decoders", PropertyDisplayNameKey="RalvoLin.TagParseLanguage.TagParseHasDecoders/TagParse.PropertyDisplayName", Multiplicity=Multiplicity.OneMany)]
		public virtual global::RalvoLin.TagParseLanguage.TagParse TagParse
		{
			[DebuggerStepThrough]
			get
			{
				// Reads the owner end of this link with a direct cast, so any other type in that
				// role would throw.
				return (global::RalvoLin.TagParseLanguage.TagParse)((global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, TagParseDomainRoleId)));
			}
			
			[DebuggerStepThrough]
			set
			{
				// Moves this link to a different owning TagParse. The Decoder end stays as it is.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, TagParseDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the related link instance for a role player.
		/// </summary>
		[DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.TagParse GetTagParse(global::RalvoLin.TagParseLanguage.Decoder element)
		{
			// Starts from the Decoder role that element plays and returns its single owning
			// TagParse. The as cast gives null, not an exception, when the result is not a
			// TagParse.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, DecoderDomainRoleId) as global::RalvoLin.TagParseLanguage.TagParse;
		}

		/// <summary>
		/// Sets a new related instance for a role player.
		/// </summary>
		[DebuggerStepThrough]
		public static void SetTagParse(global::RalvoLin.TagParseLanguage.Decoder element, global::RalvoLin.TagParseLanguage.TagParse newTagParse)
		{
			// Assigns element to newTagParse through this relationship, working from the Decoder
			// end, which allows only one owner.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, DecoderDomainRoleId, newTagParse);
		}

		/// <summary>
		/// [Description("Decoder to TagParse")]
		/// </summary>
		[DisplayNameResource("RalvoLin.TagParseLanguage.TagParseHasDecoders/Decoder.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("26f8ebf0-9ade-4241-8435-5b9ae137e7b4")]
		[DescriptionResource("RalvoLin.TagParseLanguage.TagParseHasDecoders/Decoder.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropertyName="TagParse", PropertyDisplayNameKey="RalvoLin.TagParseLanguage.TagParseHasDecoders/Decoder.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=true, Multiplicity=Multiplicity.One)]
		public virtual global::RalvoLin.TagParseLanguage.Decoder Decoder
		{
			[DebuggerStepThrough]
			get
			{
				// Reads the Decoder end of this link with a direct cast, so any other type in that
				// role would throw.
				return (global::RalvoLin.TagParseLanguage.Decoder)((global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, DecoderDomainRoleId)));
			}
			
			[DebuggerStepThrough]
			set
			{
				// Re-points the Decoder end of this link to value. The owning TagParse is
				// unchanged.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, DecoderDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the linked element collection for a role player.
		/// </summary>
		[DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::RalvoLin.TagParseLanguage.Decoder> GetDecoders(global::RalvoLin.TagParseLanguage.TagParse element)
		{
			// A new collection object is made on each call, but it is a live view over the
			// TagParse role, not a copy. Adding a Decoder to it creates a TagParseHasDecoders
			// link, and removing one deletes that link.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::RalvoLin.TagParseLanguage.Decoder>(element, global::RalvoLin.TagParseLanguage.TagParseHasDecoders.TagParseDomainRoleId);
		}
		#endregion // Relationship properties
		#region Relationship static helpers
		/// <summary>
		/// Gets all links to a role player over this specific relationship where the role player is in the linkedElementRole.
		/// </summary>
		[DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::RalvoLin.TagParseLanguage.TagParseHasDecoders> GetLinksToDecoders(global::RalvoLin.TagParseLanguage.TagParse tagParseInstance)
		{
			// Returns the links owned by tagParseInstance straight from DomainRoleInfo, with no
			// filtering. Nothing here enforces the OneMany minimum, so the collection can be
			// empty.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.TagParseHasDecoders>(tagParseInstance, global::RalvoLin.TagParseLanguage.TagParseHasDecoders.TagParseDomainRoleId);
		}

		/// <summary>
		/// Gets the link to a role player over this specific relationship where the role player is in the linkedElementRole.
		/// </summary>
		[DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.TagParseHasDecoders GetLinkToTagParse(global::RalvoLin.TagParseLanguage.Decoder decoderInstance)
		{
		  // From the Decoder side at most one link is expected, because the Decoder role has
		  // multiplicity One.
		  global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.TagParseHasDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.TagParseHasDecoders>(decoderInstance, global::RalvoLin.TagParseLanguage.TagParseHasDecoders.DecoderDomainRoleId);
	
			// The assertion is checked only in debug builds. After it, the first link is returned
			// whatever the count.
			Debug.Assert(links.Count <= 1, "Multiplicity of Decoder not obeyed.");
			
			// A Decoder with no owning link yields null, not an exception.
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
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::RalvoLin.TagParseLanguage.TagParseHasDecoders> GetLinks(global::RalvoLin.TagParseLanguage.TagParse source, global::RalvoLin.TagParseLanguage.Decoder target)
		{
			// Scans every decoder link of source, which may be many, and keeps those whose Decoder
			// end equals target. Since each Decoder has one owner, the result normally holds zero
			// or one link.
			List<global::RalvoLin.TagParseLanguage.TagParseHasDecoders> allLinks = new List<global::RalvoLin.TagParseLanguage.TagParseHasDecoders>();
			// Only links where source plays the TagParse role are read, so links owned by other
			// TagParse elements are never considered.
			global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.TagParseHasDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.TagParseHasDecoders>(source, TagParseDomainRoleId);
	
			foreach (TagParseHasDecoders link in links)
			{
			  // For a TagParse owning decoders D1 and D2, asking for D2 keeps only the D2 link.
			  // Because Equals is called on target, target must not be null.
			  if(target.Equals(link.Decoder))
				allLinks.Add(link);
			}
			// The result is a snapshot in a new read-only list, so later changes to the model's
			// links do not show up in it.
			return allLinks.AsReadOnly();
		}

		/// <summary>
		/// Gets a first link over this relationship for instances which are in the given role.
		/// </summary>
		[DebuggerStepThrough]
		public static global::RalvoLin.TagParseLanguage.TagParseHasDecoders GetLink(global::RalvoLin.TagParseLanguage.TagParse source, global::RalvoLin.TagParseLanguage.Decoder target)
		{
			// Reads the same owner links as GetLinks, but stops at the first match and does not
			// build a list.
			global::System.Collections.Generic.IList<global::RalvoLin.TagParseLanguage.TagParseHasDecoders> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::RalvoLin.TagParseLanguage.TagParseHasDecoders>(source, TagParseDomainRoleId);
			foreach (global::RalvoLin.TagParseLanguage.TagParseHasDecoders link in links)
			{
			  // Equals is called on target here too, so a null target fails as soon as source has
			  // any decoder link.
			  if(target.Equals(link.Decoder))
				  return link;
			}
			// Null when target is not one of source's decoders, including when source owns no
			// decoders at all.
			return null;
		}
		#endregion
}
}
