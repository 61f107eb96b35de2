/*
 * Defines the root element of a tag-parse model, which embeds one ParseMaster and any number of
 * Decoders through two relationships. Its properties read and write those links through the store
 * rather than through fields of its own. The merge overrides let a paste or drop add a Decoder or
 * a first ParseMaster, and let a cut remove only the embedding link. Two validation methods log
 * errors when a required link is missing, and report ambiguous monikers across the whole store
 * once a model is open.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using DslModeling = global::Microsoft.VisualStudio.Modeling;


namespace RalvoLin.TagParseLanguage
{
	// Domain Classes
	#region TagParse domain class

	/// <summary>
	/// TagParse domain class.
	/// </summary>
	[DslModeling::DomainObjectId("d8220e6f-7e95-4c5e-af02-fa81febbbdee")]
	[DslModeling::Validation.ValidationState(DslModeling::Validation.ValidationState.Enabled)]
	[System.CLSCompliant(true)]
	[DescriptionResource("RalvoLin.TagParseLanguage.TagParse.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("RalvoLin.TagParseLanguage.TagParse.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	public class TagParse : ModelElement
	{
		#region Constructor

		/// <summary>
		/// TagParse domain class constructor.
		/// </summary>
		/// <param name="store">Store where instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance is created.</param>
		public TagParse(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}


		/// <summary>
		/// TagParse domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the instance is created.</param>
		public TagParse(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Domain Class Id

		/// <summary>
		/// TagParse domain class Id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0xd8220e6f, 0x7e95, 0x4c5e, 0xaf, 0x02, 0xfa, 0x81, 0xfe, 0xbb, 0xbd, 0xee);
		#endregion

		#region Associations

		#region TagParseHasParseMaster one-to-one association between TagParse and ParseMaster

		/// <summary>
		/// Gets or sets the ParseMaster for this TagParse through the TagParseHasParseMaster association.
		/// </summary>
		public virtual ParseMaster ParseMaster
		{
			[DebuggerStepThrough]
			get
			{
				// Reads the element at the opposite end of the TagParseHasParseMaster link;
				// returns null when no link exists.
				return DomainRoleInfo.GetLinkedElement(this, TagParseHasParseMaster.TagParseDomainRoleId) as ParseMaster;
			}
			[DebuggerStepThrough]
			set
			{
				// Writes the link through the store using the TagParse role id, so it must run
				// inside a store transaction.
				DomainRoleInfo.SetLinkedElement(this, TagParseHasParseMaster.TagParseDomainRoleId, value);
			}
		}
		#endregion
		#region TagParseHasDecoders one-to-many association between TagParse and Decoder

		/// <summary>
		/// Gets the collection of Decoders for this TagParse through the TagParseHasDecoders association.
		/// </summary>
		public virtual LinkedElementCollection<global::RalvoLin.TagParseLanguage.Decoder> Decoders
		{
			[DebuggerStepThrough]
			get
			{
				// Returns a new collection object on every read, but the collection is a live view
				// of the store's links, so adding to it creates a TagParseHasDecoders link.
				return new LinkedElementCollection<global::RalvoLin.TagParseLanguage.Decoder>(this, TagParseHasDecoders.TagParseDomainRoleId);
			}
		}
		#endregion

		#endregion
		#region Merge methods

		/// <summary>
		/// Determines whether an element can be merged with this TagParse.
		/// </summary>
		/// <param name="rootElement">The element being copied.</param>
		/// <param name="elementGroupPrototype">The ElementGroupPrototype containing this prototype element.</param>
		/// <returns>true if the rootElement can be merged into this element group</returns>
		protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			if (elementGroupPrototype == null)
			{
				throw new global::System.ArgumentNullException("elementGroupPrototype");
			}
			if (rootElement != null)
			{
				// The class is looked up from the prototype's class id and tested with
				// IsDerivedFrom, so classes derived from Decoder or ParseMaster also match.
				DomainClassInfo classInfo = Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				// accept Decoders.
				if (classInfo.IsDerivedFrom(global::RalvoLin.TagParseLanguage.Decoder.DomainClassId))
				{
					// Decoders are accepted with no upper limit.
					return true;
				}
				// accept ParseMaster as target of ParseMaster.
				if (classInfo.IsDerivedFrom(global::RalvoLin.TagParseLanguage.ParseMaster.DomainClassId))
				{
					// Only one ParseMaster may be embedded, so a second one is refused while a
					// ParseMaster is linked.
					if (ParseMaster != null)
					{
						return false;
					}
					return true;
				}
			}
			// A null root element and any other class are left to the base decision.
			return base.CanMerge(rootElement, elementGroupPrototype);
		}



		/// <summary>
		/// Merges an element of this type with the current instance.
		/// </summary>
		/// <param name="sourceElement">The ModelElement to merge.</param>
		/// <param name="elementGroup">The ElementGroup performing the merge.
		/// This collection is used to lookup model elements from their PrototypeElement counterparts.</param>
		protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			if (sourceElement == null)
			{
				throw new global::System.ArgumentNullException("sourceElement");
			}
			// merging from Decoders
			if (sourceElement as Decoder != null)
			{
				// Adding to the live collection creates the embedding link that places the merged
				// Decoder under this root.
				this.Decoders.Add((sourceElement as Decoder));
			}
			else if (sourceElement as ParseMaster != null)
			{
				// Setting the property links the ParseMaster. CanMerge has already refused a merge
				// when one was present.
				this.ParseMaster = (sourceElement as ParseMaster);
			}
			else
			{
				base.MergeRelate(sourceElement, elementGroup);
			}
		}

		/// <summary>
		/// Performs necessary disconnection prior to a cut operation.
		/// </summary>
		/// <param name="sourceElement">ModelElement being cut.</param>
		protected override void MergeDisconnect(ModelElement sourceElement)
		{
			if (sourceElement == null)
			{
				throw new global::System.ArgumentNullException("sourceElement");
			}
			// merging from Decoders
			if (sourceElement as Decoder != null)
			{
				// Deletes each link between this root and the cut Decoder. The role ids passed to
				// Delete stop the deletion from spreading to the elements at either end, so only
				// the link is removed.
				foreach (var relationship in TagParseHasDecoders.GetLinks(this, (sourceElement as Decoder)))
				{
					relationship.Delete(TagParseHasDecoders.TagParseDomainRoleId, TagParseHasDecoders.DecoderDomainRoleId);
				}
			}
			else if (sourceElement as ParseMaster != null)
			{
				// Does the same for the ParseMaster link, leaving the TagParse and the ParseMaster
				// in place.
				foreach (var relationship in TagParseHasParseMaster.GetLinks(this, (sourceElement as ParseMaster)))
				{
					relationship.Delete(TagParseHasParseMaster.TagParseDomainRoleId, TagParseHasParseMaster.ParseMasterDomainRoleId);
				}
			}
			else
			{
				base.MergeDisconnect(sourceElement);
			}
		}
		#endregion
		#region Validation methods
		/// <summary>
		/// Runs on open, on save and from the menu. Each missing link gets its own DSL0001 error,
		/// so a root with neither a ParseMaster nor any Decoders gets two errors; the empty string
		/// fills the message's middle placeholder.
		/// </summary>
		[DslModeling::Validation.ValidationMethod(DslModeling::Validation.ValidationCategories.Open | DslModeling::Validation.ValidationCategories.Save | DslModeling::Validation.ValidationCategories.Menu)]
		private void ValidateTagParseMultiplicity(DslModeling::Validation.ValidationContext context)
		{
			if (this.ParseMaster == null)
			{
				context.LogViolation(DslModeling::Validation.ViolationType.Error, 
					string.Format(CultureInfo.CurrentCulture, global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "TagParse", "", "ParseMaster"), 
					"DSL0001",
					new ModelElement[] { this });
			}
			if (this.Decoders.Count == 0)
			{
				context.LogViolation(DslModeling::Validation.ViolationType.Error, 
					string.Format(CultureInfo.CurrentCulture, global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "TagParse", "", "Decoders"), 
					"DSL0001",
					new ModelElement[] { this });
			}
		}
		#endregion

		#region Validation methods - Load
		/// <summary>
		/// Passes every element in the store to its model's moniker resolver and
		/// logs an error for each ambiguous moniker that is found.
		/// </summary>
		[DslModeling::Validation.ValidationMethod(
			 DslModeling::Validation.ValidationCategories.Open |
			 DslModeling::Validation.ValidationCategories.Load)]
		private void ValidateMonikerAmbiguity(DslModeling::Validation.ValidationContext context)
		{
			// Skipped while a top-level transaction is serializing, so the check never runs
			// partway through reading a file.
			if (Store.TransactionActive && Store.TransactionManager.CurrentTransaction.TopLevelTransaction.IsSerializing)
			{
				return;
			}

			// The resolvers are keyed by domain model id. Each element is matched to a resolver
			// through the model that owns its domain class.
			System.Collections.Generic.IDictionary<System.Guid, DslModeling::IMonikerResolver> modelMonikerResolverMap =
				global::RalvoLin.TagParseLanguage.TagParseLanguageSerializationHelper.Instance.GetMonikerResolvers(Store);
			// Every element in the store is checked, not only those under this root; the errors
			// are still attached to this root.
			foreach (DslModeling::ModelElement element in Store.ElementDirectory.AllElements)
			{
				System.Guid modelId = element.GetDomainClass().DomainModel.Id;
				DslModeling::IMonikerResolver monikerResolver = null;
				if (modelMonikerResolverMap.TryGetValue(modelId, out monikerResolver)
					&& monikerResolver != null)
				{
					// Only simple resolvers are fed elements. An element whose model has no
					// resolver, or a resolver of another kind, is skipped.
					DslModeling::SimpleMonikerResolver simpleResolver = monikerResolver as DslModeling::SimpleMonikerResolver;
					if (simpleResolver != null)
					{
						try
						{
							// Each element will be passed into the resolver exactly once over the course of this loop,
							// since by the time we do a Validation pass on a model, load has already completed.
							simpleResolver.ProcessAddedElement(element);
						}
						catch (DslModeling::AmbiguousMonikerException e)
						{
							// The error text names the moniker and both clashing elements, and the
							// violation is attached to this root and to the other element.
							context.LogError(string.Format(CultureInfo.CurrentCulture, global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("AmbiguousMoniker"), e.Moniker, DslModeling::SerializationUtilities.GetElementName(element), DslModeling::SerializationUtilities.GetElementName(e.Element)),
								"AmbiguousMoniker", this, e.Element);
						}
					}
				}
			}

			// After the pass, each simple resolver is disposed and the map is emptied; resolvers
			// of other kinds are not disposed here.
			foreach (DslModeling::IMonikerResolver monikerResolver in modelMonikerResolverMap.Values)
			{
				DslModeling::SimpleMonikerResolver simpleResolver = monikerResolver as DslModeling::SimpleMonikerResolver;
				if (simpleResolver != null)
					simpleResolver.Dispose();
			}
			modelMonikerResolverMap.Clear();
		}
		#endregion
	}
	#endregion
}
