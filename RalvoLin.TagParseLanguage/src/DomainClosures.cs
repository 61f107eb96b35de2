/*
 * Decides which related elements a copy or delete walk over the model takes along with it. Both
 * filters hold the same set of two role ids: the ParseMaster end of TagParseHasParseMaster and the
 * Decoder end of TagParseHasDecoders. When the walker offers a role player at one of those ends,
 * the filter answers Yes, so copying or deleting a TagParse brings its ParseMaster and its
 * Decoders. For any other role the filter answers DoNotCare, leaving the choice to the filters it
 * is chained with in TagParseLanguageDomainModel. The derived classes add nothing to their bases.
 */
using System;
using System.Collections.Specialized;
using DslModeling = global::Microsoft.VisualStudio.Modeling;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// Delete walk filter. Role ids are registered in the constructor and only read afterwards.
	/// </summary>
	public class TagParseLanguageDeleteClosureBase : DslModeling::IElementVisitorFilter
	{
		#region Constructors

		/// <summary>
		///  Constructor
		/// </summary>
		public TagParseLanguageDeleteClosureBase()
		{
			// Only these two embedded ends are added. The ParseMasterReferencesDecoders roles are
			// absent, so this filter answers DoNotCare for that reference and does not itself take
			// Decoders along with a deleted ParseMaster.
			DomainRoles.Add(TagParseHasParseMaster.ParseMasterDomainRoleId, true);
			DomainRoles.Add(TagParseHasDecoders.DecoderDomainRoleId, true);
		}

		#endregion
		#region IElementVisitorFilter Methods

		/// <summary>
		/// Determines whether an element link should be visited.
		/// </summary>
		/// <param name="walker">The ElementWalker to consult if additional elements should be visited.</param>
		/// <param name="sourceElement">The source element of the relationship.</param>
		/// <param name="sourceRoleInfo">The source role of the relationship being visited.
		/// It will be the same as targetLink.DomainRole, but is provided as a convenience, so
		/// you do not have to call a static method to get this information. </param>
		/// <param name="domainRelationshipInfo">The DomainRelationshipInfo corresponding to targetLink. 
		/// Provided as a convenience, though it can typically be retrieved from targetLink.</param>
		/// <param name="targetRelationship">The relationship being visited.</param>
		/// <returns>True if the targetLink should be visited.</returns>
		public virtual DslModeling::VisitorFilterResult ShouldVisitRelationship(DslModeling::ElementWalker walker, DslModeling::ModelElement sourceElement, DslModeling::DomainRoleInfo sourceRoleInfo, DslModeling::DomainRelationshipInfo domainRelationshipInfo, DslModeling::ElementLink targetRelationship)
		{
			// Every link that touches a visited element is walked during delete. Which elements at
			// the far ends are taken along is decided only in ShouldVisitRolePlayer.
			return DslModeling::VisitorFilterResult.Yes;
		}

		/// <summary>
		/// Determine whether a relationship role player should be visited.
		/// </summary>
		/// <param name="walker">The ElementWalker to consult if additional elements should be visited.</param>
		/// <param name="sourceElement">The source element.</param>
		/// <param name="elementLink">If non-null, elementLink is the element link of the relationship used to connect
		/// the sourceElement to its target via targetDomainRole.</param>
		/// <param name="targetDomainRole">The domain role of the opposite role from the source element.</param>
		/// <param name="targetRolePlayer">If non-null, targetRolePlayer is the opposite role player being considered. 
		/// It will be non-null when walking conventional relationships, where one element points to the other.</param>		
		/// <returns>True if the targetRolePlayer should be visited.</returns>
		public virtual DslModeling::VisitorFilterResult ShouldVisitRolePlayer(DslModeling::ElementWalker walker, DslModeling::ModelElement sourceElement, DslModeling::ElementLink elementLink, DslModeling::DomainRoleInfo targetDomainRole, DslModeling::ModelElement targetRolePlayer)
		{
			if (targetDomainRole == null)
			{
				throw new global::System.ArgumentNullException("targetDomainRole");
			}
			// Example: when a TagParse is deleted, the walker reaches a Decoder through the
			// Decoder role and gets Yes. Going from a Decoder back through the TagParse role gets
			// DoNotCare.
			return DomainRoles.Contains(targetDomainRole.Id) ? DslModeling::VisitorFilterResult.Yes : DslModeling::VisitorFilterResult.DoNotCare;
		}
		#endregion
		#region Private members
		// Domain roles for targetDomainRole
		private HybridDictionary domainRoles;
		// Domain roles for targetDomainRole
		private HybridDictionary DomainRoles
		{
			get
			{
				// Used as a set of role Guids; the stored true value is never read. It is created
				// on first access, which is the constructor's first Add.
				if (domainRoles == null)
				{
					domainRoles = new HybridDictionary();
				}
				return domainRoles;
			}
		}
		#endregion
	}


	[System.CLSCompliant(true)]
	public class TagParseLanguageDeleteClosure : TagParseLanguageDeleteClosureBase, DslModeling::IElementVisitorFilter
	{
		#region constructors
		/// <summary>
		/// TagParseLanguageDeleteClosure
		/// Constructor
		/// </summary>
		public TagParseLanguageDeleteClosure()
		{
		}

		#endregion
	}

	/// <summary>
	/// Copy walk filter holding the same two role ids as the delete filter.
	/// </summary>
	public class TagParseLanguageCopyClosureBase : DslModeling::IElementVisitorFilter
	{
		#region constructors
		/// <summary>
		/// TagParseLanguageCopyClosure
		/// Constructor
		/// </summary>
		public TagParseLanguageCopyClosureBase()
		{
			#region non rule based role closure initializations
			// Registers the same roles as the delete closure, so a copy and a delete of a TagParse
			// cover the same embedded elements.
			DomainRoles.Add(TagParseHasParseMaster.ParseMasterDomainRoleId, true);
			DomainRoles.Add(TagParseHasDecoders.DecoderDomainRoleId, true);
			#endregion

		}
		#endregion

		#region IElementVisitorFilter implementations

		/// <summary>
		/// Determines whether an element link should be visited.
		/// </summary>
		/// <param name="walker">The ElementWalker to consult if additional elements should be visited.</param>
		/// <param name="sourceElement">The source element of the relationship.</param>
		/// <param name="sourceRoleInfo">The source role of the relationship being visited.
		/// It will be the same as targetLink.DomainRole, but is provided as a convenience, so
		/// you do not have to call a static method to get this information. </param>
		/// <param name="domainRelationshipInfo">The DomainRelationshipInfo corresponding to targetLink. 
		/// Provided as a convenience, though it can typically be retrieved from targetLink.</param>
		/// <param name="targetRelationship">The relationship being visited.</param>
		/// <returns>True if the targetLink should be visited.</returns>

		public virtual DslModeling::VisitorFilterResult ShouldVisitRelationship(DslModeling::ElementWalker walker, DslModeling::ModelElement sourceElement, DslModeling::DomainRoleInfo sourceRoleInfo, DslModeling::DomainRelationshipInfo domainRelationshipInfo, DslModeling::ElementLink targetRelationship)
		{
			if (sourceRoleInfo == null)
			{
				throw new global::System.ArgumentNullException("sourceRoleInfo");
			}
			// Unlike the delete filter, this one also filters links. A link is walked only when
			// the role opposite the source element is one of the two registered ids; otherwise the
			// answer is DoNotCare.
			return DomainRoles.Contains(sourceRoleInfo.OppositeDomainRole.Id) ? DslModeling::VisitorFilterResult.Yes : DslModeling::VisitorFilterResult.DoNotCare;
		}
		/// <summary>
		/// Determine whether a relationship role player should be visited.
		/// </summary>
		/// <param name="walker">The ElementWalker to consult if additional elements should be visited.</param>
		/// <param name="sourceElement">The source element.</param>
		/// <param name="elementLink">If non-null, elementLink is the element link of the relationship used to connect
		/// the sourceElement to its target via targetDomainRole.</param>
		/// <param name="targetDomainRole">The domain role of the opposite role from the source element.</param>
		/// <param name="targetRolePlayer">If non-null, targetRolePlayer is the opposite role player being considered. 
		/// It will be non-null when walking conventional relationships, where one element points to the other.</param>		
		/// <returns>True if the targetRolePlayer should be visited.</returns>

		public virtual DslModeling::VisitorFilterResult ShouldVisitRolePlayer(DslModeling::ElementWalker walker, DslModeling::ModelElement sourceElement, DslModeling::ElementLink elementLink, DslModeling::DomainRoleInfo targetDomainRole, DslModeling::ModelElement targetRolePlayer)
		{
			if (targetDomainRole == null)
			{
				throw new global::System.ArgumentNullException("targetDomainRole");
			}
			// Uses the same role-player rule as the delete filter, so the embedded ParseMaster and
			// Decoders are included in the copied group.
			return DomainRoles.Contains(targetDomainRole.Id) ? DslModeling::VisitorFilterResult.Yes : DslModeling::VisitorFilterResult.DoNotCare;
		}
		#endregion

		#region Private members
		// Domain roles for targetDomainRole
		private HybridDictionary domainRoles;
		// Domain roles for targetDomainRole
		private HybridDictionary DomainRoles
		{
			get
			{
				// Created lazily on the constructor's first Add and used only as a set of role
				// ids.
				if (domainRoles == null)
				{
					domainRoles = new HybridDictionary();
				}
				return domainRoles;
			}
		}
		#endregion
	}


	[System.CLSCompliant(true)]
	public class TagParseLanguageCopyClosure : TagParseLanguageCopyClosureBase, DslModeling::IElementVisitorFilter
	{
		/// <summary>
		/// TagParseLanguageCopyClosure
		/// Constructor
		/// </summary>
		public TagParseLanguageCopyClosure()
		{
		}
	}


}
