// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): element groups, the
// prototypes that toolbox items and the clipboard carry (a snapshot that outlives its store), and the
// merge of a prototype into a target element (CanMerge, MergeRelate, MergeDisconnect).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	public class ElementGroup
	{
		private readonly List<ModelElement> elements = new List<ModelElement>();
		private readonly List<ModelElement> rootElements = new List<ModelElement>();

		public ElementGroup(Partition partition)
		{
			Partition = partition;
		}

		public Partition Partition { get; }
		public ReadOnlyCollection<ModelElement> Elements => elements.AsReadOnly();
		public ReadOnlyCollection<ModelElement> RootElements => rootElements.AsReadOnly();

		public void Add(ModelElement element)
		{
			if (!elements.Contains(element))
				elements.Add(element);
		}

		/// <summary>Adds the element and what its copy closure takes along.</summary>
		public void AddGraph(ModelElement element, bool addAsRoot)
		{
			if (addAsRoot && !rootElements.Contains(element))
				rootElements.Add(element);
			IElementVisitorFilter filter = element.Store.GetClosureFilter(ClosureType.CopyClosure, new[] { element });
			new ElementWalker(new Collector(this), filter, true).DoTraverse(element);
		}

		private sealed class Collector : IElementVisitor
		{
			private readonly ElementGroup group;

			internal Collector(ElementGroup group)
			{
				this.group = group;
			}

			public void StartTraverse(ElementWalker walker)
			{
			}

			public bool Visit(ElementWalker walker, ModelElement element)
			{
				group.Add(element);
				return true;
			}

			public void EndTraverse(ElementWalker walker)
			{
			}
		}

		public ElementGroupPrototype CreatePrototype() => new ElementGroupPrototype(this);
	}

	public class ProtoElementBase
	{
		internal ProtoElementBase(ModelElement element)
		{
			DomainClassId = element.GetDomainClass().Id;
			ElementId = element.Id;
			foreach (DomainPropertyInfo property in element.GetDomainClass().AllDomainProperties)
				Properties.Add(new PropertyAssignment(property.Id, property.GetValue(element)));
		}

		public Guid DomainClassId { get; }
		public Guid ElementId { get; }
		internal List<PropertyAssignment> Properties { get; } = new List<PropertyAssignment>();
	}

	public class ProtoElement : ProtoElementBase
	{
		internal ProtoElement(ModelElement element)
			: base(element)
		{
		}
	}

	public class ProtoLink : ProtoElementBase
	{
		internal ProtoLink(ElementLink link)
			: base(link)
		{
			foreach (DomainRoleInfo role in link.GetDomainRelationship().DomainRoles)
				Roles.Add(new KeyValuePair<Guid, Guid>(role.Id, link.GetRolePlayer(role).Id));
		}

		internal List<KeyValuePair<Guid, Guid>> Roles { get; } = new List<KeyValuePair<Guid, Guid>>();
	}

	public class ElementGroupPrototype
	{
		internal ElementGroupPrototype(ElementGroup group)
		{
			foreach (ModelElement element in group.Elements.Where(e => !(e is ElementLink)))
				ProtoElements.Add(new ProtoElement(element));
			foreach (ElementLink link in group.Elements.OfType<ElementLink>())
				if (link.LinkedElements.All(p => p != null && group.Elements.Contains(p)))
					ProtoLinks.Add(new ProtoLink(link));
			RootProtoElements = ProtoElements.Where(p => group.RootElements.Any(r => r.Id == p.ElementId)).ToList().AsReadOnly();
		}

		public List<ProtoElement> ProtoElements { get; } = new List<ProtoElement>();
		public List<ProtoLink> ProtoLinks { get; } = new List<ProtoLink>();
		public ReadOnlyCollection<ProtoElement> RootProtoElements { get; }
	}

	/// <summary>What the designer does on a drop or a paste (merge) and on a cut (merge disconnect).</summary>
	public static class ElementOperations
	{
		/// <summary>
		/// These are static calls in this stub. The Modeling SDK's ElementOperations is an instance
		/// class built from a service provider and a partition.
		/// </summary>
		public static bool CanMerge(ModelElement target, ElementGroupPrototype prototype)
			=> prototype.RootProtoElements.Count > 0 && prototype.RootProtoElements.All(root => target.CallCanMerge(root, prototype));

		/// <summary>Creates the prototype's elements and links anew in the target's partition and relates the roots to the target.</summary>
		public static IList<ModelElement> Merge(ModelElement target, ElementGroupPrototype prototype)
		{
			if (!CanMerge(target, prototype))
				return new ModelElement[0];
			Store store = target.Store;
			ElementGroup group = new ElementGroup(target.Partition);
			Dictionary<Guid, ModelElement> created = new Dictionary<Guid, ModelElement>();
			foreach (ProtoElement proto in prototype.ProtoElements)
			{
				DomainClassInfo info = store.DomainDataDirectory.GetDomainClass(proto.DomainClassId);
				ModelElement element = info.DomainModel.DomainModel.CreateElement(target.Partition, info.ImplementationClass, proto.Properties.ToArray());
				created[proto.ElementId] = element;
				group.Add(element);
			}
			foreach (ProtoLink proto in prototype.ProtoLinks)
			{
				DomainRelationshipInfo info = (DomainRelationshipInfo)store.DomainDataDirectory.GetDomainClass(proto.DomainClassId);
				RoleAssignment[] roles = proto.Roles.Select(r => new RoleAssignment(r.Key, created[r.Value])).ToArray();
				group.Add(info.DomainModel.DomainModel.CreateElementLink(target.Partition, info.ImplementationClass, roles, proto.Properties.ToArray()));
			}
			List<ModelElement> roots = prototype.RootProtoElements.Select(p => created[p.ElementId]).ToList();
			foreach (ModelElement root in roots)
				target.CallMergeRelate(root, group);
			return roots;
		}

		public static void MergeDisconnect(ModelElement target, ModelElement source) => target.CallMergeDisconnect(source);
	}
}
