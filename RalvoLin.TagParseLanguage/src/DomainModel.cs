/*
 * Registers the tag-parse language with the modelling store. It lists the generated element, link,
 * diagram and rule types, together with their domain properties and roles. It builds instances
 * from a Type through static lookup maps that are filled on first use. Copy and delete walks are
 * answered by chained visitor filters that pair the language's own closure with the diagram
 * library's, each built once and cached in a static field. Two diagram rules are switched on or
 * off as a pair on a store's rule manager. A separate helper maps element types, roles and
 * properties to help keywords.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Windows;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

using DslModeling = global::Microsoft.VisualStudio.Modeling;
namespace RalvoLin.TagParseLanguage
{
	#region TagParseLanguage help keyword helper

	/// <summary>
	/// Maps model elements, domain roles and domain properties to help keywords.
	/// </summary>
	public abstract class TagParseLanguageHelpKeywordHelperBase
	{
		/// <summary>
		/// Keyword table keyed by an element's full type name, or by "full class name/member name"
		/// for roles and properties. It stays null until Initialize or the HelpKeywords property
		/// creates it.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, string> helpKeywords;

		/// <summary>
		/// TagParseLanguageHelpKeywordHelperBase constructor.
		/// </summary>
		protected TagParseLanguageHelpKeywordHelperBase()
		{
		}

		/// <summary>
		/// Initializes the help keyword dictionary.
		/// </summary>
		protected virtual void Initialize()
		{
			// The base version leaves the table empty, so every lookup returns string.Empty unless
			// an override adds entries.
			helpKeywords = new Dictionary<string, string>(0);
		}

		/// <summary>
		/// Gets the help keyword dictionary.
		/// </summary>
		protected IDictionary<string, string> HelpKeywords
		{
			get
			{
				// Creates the table on first access so a subclass can add entries through this
				// property. Once the table exists, the lookup methods no longer call Initialize.
				if (helpKeywords == null)
				{
					helpKeywords = new Dictionary<string, string>(10);
				}
				return helpKeywords;
			}
		}

		/// <summary>
		/// Gets the help keyword for the specified model element.
		/// </summary>
		public virtual string GetHelpKeyword(ModelElement modelElement)
		{
			if (modelElement == null)
			{
				throw new global::System.ArgumentNullException("modelElement");
			}
			// Initialize runs lazily, and only on a lookup that finds no table yet.
			if (helpKeywords == null)
			{
				Initialize();
			}
			string keyword;
			// Matching is by the exact runtime type name, so a subclass of a registered type gets
			// string.Empty unless it has its own entry.
			if (helpKeywords.TryGetValue(modelElement.GetType().FullName, out keyword))
			{
				return keyword;
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets the help keyword for the specified domain role.
		/// </summary>
		public virtual string GetDomainRoleHelpKeyword(DomainRoleInfo domainRole)
		{
			if (domainRole == null)
			{
				throw new global::System.ArgumentNullException("domainRole");
			}
			if (helpKeywords == null)
			{
				Initialize();
			}
			string keyword;
			// Key example: the role Decoder on relationship class TagParseHasDecoders is looked up
			// as "RalvoLin.TagParseLanguage.TagParseHasDecoders/Decoder".
			if (helpKeywords.TryGetValue(domainRole.DomainRelationship.ImplementationClass.FullName + "/" + domainRole.Name, out keyword))
			{
				return keyword;
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets the help keyword for the specified domain property.
		/// </summary>
		public virtual string GetDomainPropertyHelpKeyword(DomainPropertyInfo domainProperty)
		{
			if (domainProperty == null)
			{
				throw new global::System.ArgumentNullException("domainProperty");
			}
			if (helpKeywords == null)
			{
				Initialize();
			}
			string keyword;
			// Uses the same "full class name/property name" key, built from the class that
			// declares the property, e.g. "RalvoLin.TagParseLanguage.Decoder/StartPoint".
			if (helpKeywords.TryGetValue(domainProperty.DomainClass.ImplementationClass.FullName + "/" + domainProperty.Name, out keyword))
			{
				return keyword;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Help keyword helper for the TagParseLanguage domain model.
	/// </summary>
	public class TagParseLanguageHelpKeywordHelper : TagParseLanguageHelpKeywordHelperBase
	{
		/// <summary>
		/// TagParseLanguageHelpKeywordHelper constructor.
		/// </summary>
		protected TagParseLanguageHelpKeywordHelper()
		{
		}

		/// <summary>
		/// Gets the helper instance.
		/// </summary>
		public static TagParseLanguageHelpKeywordHelper Instance
		{
			get
			{
				return null;
			}
		}
	}
	#endregion

	#region TagParseLanguage model initialization class

	/// <summary>
	/// Domain model the store loads to learn every class, property and role of the language, and to
	/// build instances of them by type.
	/// </summary>
	[System.CLSCompliant(true)]
	[DslModeling::DomainObjectId("afce1df7-73ca-44cf-b6e0-f936bd7b44d6")]
	[DescriptionResource("RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.DisplayName", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
	public class TagParseLanguageDomainModel : DslModeling::DomainModel
	{
		#region Constructor, domain model Id

		/// <summary>
		/// TagParseLanguageDomainModel domain model Id.
		/// </summary>
		/// <remarks>
		/// Type is <see cref="global::System.Guid">System.Guid</see>.
		/// </remarks>
		public static readonly global::System.Guid DomainModelId = new global::System.Guid(0xafce1df7, 0x73ca, 0x44cf, 0xb6, 0xe0, 0xf9, 0x36, 0xbd, 0x7b, 0x44, 0xd6);

		/// <summary>
		/// TagParseLanguageDomainModel domain model constructor.
		/// </summary>
		public TagParseLanguageDomainModel(global::Microsoft.VisualStudio.Modeling.Store store) : 
				base(store, DomainModelId)
		{
		}
		#endregion
		#region Domain model reflection

		/// <summary>
		/// Gets collection of generated domain classes.
		/// </summary>
		protected sealed override global::System.Type[] GetGeneratedDomainModelTypes()
		{
			// Diagram, connector, shape and rule types are listed together with the domain classes
			// and links, so the store registers all of them in one pass. The last two are the rule
			// types that EnableDiagramRules and DisableDiagramRules switch.
			return new global::System.Type[] 
			{
				typeof(TagParse),
				typeof(ParseMaster),
				typeof(Decoder),
				typeof(TagParseHasParseMaster),
				typeof(TagParseHasDecoders),
				typeof(ParseMasterReferencesDecoders),
				typeof(TagParseLanguageDiagram),
				typeof(DecoderConnector),
				typeof(global::RalvoLin.TagParseLanguage.ParseManagerShape),
				typeof(global::RalvoLin.TagParseLanguage.DecoderShape),
				typeof(FixUpDiagram),
				typeof(ConnectorRolePlayerChanged),
			};
		}

		/// <summary>
		/// Gets collection of generated domain properties.
		/// </summary>
		protected sealed override DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			// Each entry ties a domain property of ParseMaster or Decoder to its name, its id and
			// the nested handler class that reads and writes its value.
			return new DomainMemberInfo[] 
			{
				new DomainMemberInfo(typeof(ParseMaster), "TagName", ParseMaster.TagNameDomainPropertyId, typeof(ParseMaster.TagNamePropertyHandler)),
				new DomainMemberInfo(typeof(ParseMaster), "MessageLength", ParseMaster.MessageLengthDomainPropertyId, typeof(ParseMaster.MessageLengthPropertyHandler)),
				new DomainMemberInfo(typeof(Decoder), "StartPoint", Decoder.StartPointDomainPropertyId, typeof(Decoder.StartPointPropertyHandler)),
				new DomainMemberInfo(typeof(Decoder), "Length", Decoder.LengthDomainPropertyId, typeof(Decoder.LengthPropertyHandler)),
				new DomainMemberInfo(typeof(Decoder), "DecodeMethod", Decoder.DecodeMethodDomainPropertyId, typeof(Decoder.DecodeMethodPropertyHandler)),
				new DomainMemberInfo(typeof(Decoder), "Type", Decoder.TypeDomainPropertyId, typeof(Decoder.TypePropertyHandler)),
				new DomainMemberInfo(typeof(Decoder), "DecoderName", Decoder.DecoderNameDomainPropertyId, typeof(Decoder.DecoderNamePropertyHandler)),
			};
		}
		/// <summary>
		/// Gets collection of generated domain roles.
		/// </summary>
		protected sealed override DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			// Two entries per relationship, one for each end, giving the role name and its id.
			return new DomainRolePlayerInfo[] 
			{
				new DomainRolePlayerInfo(typeof(TagParseHasParseMaster), "TagParse", TagParseHasParseMaster.TagParseDomainRoleId),
				new DomainRolePlayerInfo(typeof(TagParseHasParseMaster), "ParseMaster", TagParseHasParseMaster.ParseMasterDomainRoleId),
				new DomainRolePlayerInfo(typeof(TagParseHasDecoders), "TagParse", TagParseHasDecoders.TagParseDomainRoleId),
				new DomainRolePlayerInfo(typeof(TagParseHasDecoders), "Decoder", TagParseHasDecoders.DecoderDomainRoleId),
				new DomainRolePlayerInfo(typeof(ParseMasterReferencesDecoders), "ParseMaster", ParseMasterReferencesDecoders.ParseMasterDomainRoleId),
				new DomainRolePlayerInfo(typeof(ParseMasterReferencesDecoders), "Decoder", ParseMasterReferencesDecoders.DecoderDomainRoleId),
			};
		}
		#endregion
		#region Factory methods

		#region CreateElement methods

		/// <summary>
		/// Creates an element of specified type.
		/// </summary>
		/// <param name="partition">Partition where element must be created.</param>
		/// <param name="elementType">The element type of element, must be non-null.</param>
		/// <param name="propertyAssignments">List of optional assignments.</param>
		/// <returns>ModelElement</returns>
		public sealed override ModelElement CreateElement(Partition partition, global::System.Type elementType, PropertyAssignment[] propertyAssignments)
		{
			if (elementType == null)
			{
				throw new global::System.ArgumentNullException("elementType");
			}
			// Built once on the first call and shared by every instance. The integers are only
			// switch labels and must match the cases below: typeof(Decoder) maps to 2, and case 2
			// builds a Decoder with the given partition and assignments.
			if (createElementMap == null)
			{
				createElementMap = new Dictionary<global::System.Type,int>(7);
				createElementMap.Add(typeof(TagParse), 0);
				createElementMap.Add(typeof(ParseMaster), 1);
				createElementMap.Add(typeof(Decoder), 2);
				createElementMap.Add(typeof(TagParseLanguageDiagram), 3);
				createElementMap.Add(typeof(DecoderConnector), 4);
				createElementMap.Add(typeof(global::RalvoLin.TagParseLanguage.ParseManagerShape), 5);
				createElementMap.Add(typeof(global::RalvoLin.TagParseLanguage.DecoderShape), 6);
			}
			int index;
			// Lookup is by exact type, so any type not in the map, including a subclass of a
			// listed type, raises an ArgumentException. Its message is the UnrecognizedElementType
			// resource formatted with the type's short name.
			if (!createElementMap.TryGetValue(elementType, out index))
			{
				throw new global::System.ArgumentException(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("UnrecognizedElementType"), elementType.Name), "elementType");
			}
			switch (index)
			{
				case 0: return new TagParse(partition, propertyAssignments);
				case 1: return new ParseMaster(partition, propertyAssignments);
				case 2: return new Decoder(partition, propertyAssignments);
				case 3: return new TagParseLanguageDiagram(partition, propertyAssignments);
				case 4: return new DecoderConnector(partition, propertyAssignments);
				case 5: return new global::RalvoLin.TagParseLanguage.ParseManagerShape(partition, propertyAssignments);
				case 6: return new global::RalvoLin.TagParseLanguage.DecoderShape(partition, propertyAssignments);
			}
			return null;
		}

		/// <summary>
		/// Creates an element link of specified type.
		/// </summary>
		/// <param name="partition">Partition where element link must be created.</param>
		/// <param name="elementLinkType">The element type of element link, must be non-null.</param>
		/// <param name="roleAssignments">List of role assignments, must be non-null.</param>
		/// <param name="propertyAssignments">List of property assignments, can be null.</param>
		/// <returns>ModelElement</returns>
		public sealed override ElementLink CreateElementLink(Partition partition, global::System.Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			if (elementLinkType == null)
			{
				throw new global::System.ArgumentNullException("elementLinkType");
			}
			// Unlike CreateElement, this method also requires role assignments; property
			// assignments are passed on even when null.
			if (roleAssignments == null)
			{
				throw new global::System.ArgumentNullException("roleAssignments");
			}
			if (createElementLinkMap == null)
			{
				// Uses the same lazy map scheme as CreateElement for the three relationships: 0 is
				// TagParseHasParseMaster, 1 is TagParseHasDecoders and 2 is
				// ParseMasterReferencesDecoders.
				createElementLinkMap = new Dictionary<global::System.Type,int>(3);
				createElementLinkMap.Add(typeof(TagParseHasParseMaster), 0);
				createElementLinkMap.Add(typeof(TagParseHasDecoders), 1);
				createElementLinkMap.Add(typeof(ParseMasterReferencesDecoders), 2);
			}
			int index;
			if (!createElementLinkMap.TryGetValue(elementLinkType, out index))
			{
				// An unlisted link type fails with the UnrecognizedElementLinkType resource
				// message and the type's short name.
				throw new global::System.ArgumentException(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel.SingletonResourceManager.GetString("UnrecognizedElementLinkType"), elementLinkType.Name), "elementLinkType");
			}
			switch (index)
			{
				case 0: return new TagParseHasParseMaster(partition, roleAssignments, propertyAssignments);
				case 1: return new TagParseHasDecoders(partition, roleAssignments, propertyAssignments);
				case 2: return new ParseMasterReferencesDecoders(partition, roleAssignments, propertyAssignments);
			}
			return null;
		}
		#endregion
		#endregion
		#region Resource manager and constants

		/// <summary>
		/// Constant for generated resource manager base name.
		/// </summary>
		public const string ResourceBaseName = "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx";

		/// <summary>
		/// Gets the resource manager for this domain model.
		/// </summary>			
		public override global::System.Resources.ResourceManager ResourceManager
		{
			[DebuggerStepThrough]
			get
			{
				// Returns the shared static manager, so the instance and every static caller read
				// the same resources.
				return TagParseLanguageDomainModel.SingletonResourceManager;
			}
		}

		/// <summary>
		/// Provides easy access to resources.
		/// </summary>
		public static System.Resources.ResourceManager SingletonResourceManager
		{
			[DebuggerStepThrough]
			get
			{
				// Created on first use from the resources named by ResourceBaseName in this
				// assembly, then reused for the life of the process.
				if (resourceManager == null)
				{
					resourceManager = new global::System.Resources.ResourceManager(TagParseLanguageDomainModel.ResourceBaseName, typeof(TagParseLanguageDomainModel).Assembly);
				}
				return TagParseLanguageDomainModel.resourceManager;
			}
		}
		#endregion
		#region Closure management

		/// <summary>
		/// Closure management: Gets IElementVisitorFilter for specified closure type.
		/// </summary>
		public override IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
		{
			// Copy and delete get this language's cached filters; every other closure type falls
			// back to the base domain model with the same arguments.
			switch (type)
			{
				case ClosureType.CopyClosure: return TagParseLanguageDomainModel.CopyClosure; 
				case ClosureType.DeleteClosure: return TagParseLanguageDomainModel.DeleteClosure; 
			}
			return base.GetClosureFilter(type, rootElements);
		}



		/// <summary>
		/// Closure: CopyClosure
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter CopyClosure
		{
			get
			{
				if (TagParseLanguageDomainModel.copyClosure == null)
				{
					// The chain asks this language's copy filter and the diagram library's copy
					// closure in turn. It is built once and kept in copyClosure, so every copy in
					// every store shares one filter object.
					global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter localFilter = new global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();
					localFilter.AddFilter(new TagParseLanguageCopyClosure());
					localFilter.AddFilter(new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceCopyClosure());
					TagParseLanguageDomainModel.copyClosure = localFilter;
				}
				return TagParseLanguageDomainModel.copyClosure;
			}
		}
		
		/// <summary>
		/// Closure: DeleteClosure
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter DeleteClosure
		{
			get
			{
				if (TagParseLanguageDomainModel.removeClosure == null)
				{
					// Built the same way as the copy chain, but from the delete filters, and
					// cached in removeClosure.
					global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter localFilter = new global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();
					localFilter.AddFilter(new TagParseLanguageDeleteClosure());
					localFilter.AddFilter(new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDeleteClosure());
					TagParseLanguageDomainModel.removeClosure = localFilter;
				}
				return TagParseLanguageDomainModel.removeClosure;
			}
		}
		#endregion
		#region Diagram rule helpers
		/// <summary>
		/// Enables the diagram rules in the given store.
		/// </summary>
		public static void EnableDiagramRules(Store store)
		{
			if (store == null)
			{
				throw new global::System.ArgumentNullException("store");
			}
			// Both rules are enabled together. DisableDiagramRules names the same pair, so the two
			// always end up in the same state.
			RuleManager ruleManager = store.RuleManager;
			ruleManager.EnableRule(typeof(FixUpDiagram));
			ruleManager.EnableRule(typeof(ConnectorRolePlayerChanged));
		}

		/// <summary>
		/// Disables the diagram rules in the given store.
		/// </summary>
		public static void DisableDiagramRules(Store store)
		{
			if (store == null)
			{
				throw new global::System.ArgumentNullException("store");
			}
			RuleManager ruleManager = store.RuleManager;
			// After this call, FixUpDiagram and ConnectorRolePlayerChanged do not fire in this
			// store until EnableDiagramRules runs again.
			ruleManager.DisableRule(typeof(FixUpDiagram));
			ruleManager.DisableRule(typeof(ConnectorRolePlayerChanged));
		}

		#endregion
		#region Private data members
		/// <summary>
		/// Static caches shared across every domain model instance and store. Each one is filled
		/// lazily by the member that reads it.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceManager;
		private static global::System.Collections.Generic.Dictionary<global::System.Type, int> createElementMap;
		private static global::System.Collections.Generic.Dictionary<global::System.Type, int> createElementLinkMap;
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter copyClosure;
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter removeClosure;
		#endregion
	}
	#endregion
}
