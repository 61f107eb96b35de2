// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): model elements and
// links, live linked-element collections, element creation, delete with propagation through the
// delete closure, and element walkers and visitor filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>The store's own domain model, holding ModelElement and ElementLink; every store loads it.</summary>
	[DomainObjectId("b6c0a8f1-21e7-4c4e-9d64-1c5c9f0a0001")]
	public sealed class CoreDomainModel : DomainModel
	{
		public static readonly Guid DomainModelId = new Guid("b6c0a8f1-21e7-4c4e-9d64-1c5c9f0a0001");

		public CoreDomainModel(Store store)
			: base(store, DomainModelId)
		{
		}

		protected override Type[] GetGeneratedDomainModelTypes() => new[] { typeof(ModelElement), typeof(ElementLink) };
	}

	[DomainObjectId("b6c0a8f1-21e7-4c4e-9d64-1c5c9f0a0002")]
	public abstract class ModelElement
	{
		private readonly Dictionary<DomainRoleInfo, List<ElementLink>> links = new Dictionary<DomainRoleInfo, List<ElementLink>>();

		protected ModelElement(Partition partition, params PropertyAssignment[] propertyAssignments)
		{
			if (partition == null)
				throw new ArgumentNullException(nameof(partition));
			Partition = partition;
			Transaction transaction = partition.Store.TransactionManager.RequireTransaction();
			PropertyAssignment idAssignment = (propertyAssignments ?? new PropertyAssignment[0]).FirstOrDefault(p => p.PropertyId == ElementFactory.IdPropertyAssignment);
			Id = idAssignment != null ? (Guid)idAssignment.Value : Guid.NewGuid();
			partition.ElementDirectory.Add(this);
			transaction.LogUndo(() => { partition.ElementDirectory.Remove(this); IsDeleted = true; });
			transaction.Events.Add(new RuleEvent { Element = this });
			foreach (PropertyAssignment assignment in propertyAssignments ?? new PropertyAssignment[0])
				if (assignment.PropertyId != ElementFactory.IdPropertyAssignment)
					Store.DomainDataDirectory.GetDomainProperty(assignment.PropertyId).SetValue(this, assignment.Value);
		}

		public Guid Id { get; }
		public Partition Partition { get; }
		public Store Store => Partition.Store;
		public bool IsDeleted { get; private set; }

		public DomainClassInfo GetDomainClass() => Store.DomainDataDirectory.GetDomainClass(GetType());

		internal IEnumerable<ElementLink> GetLinks(DomainRoleInfo role)
		{
			List<ElementLink> list;
			return links.TryGetValue(role, out list) ? list.ToList() : Enumerable.Empty<ElementLink>();
		}

		internal IEnumerable<KeyValuePair<DomainRoleInfo, ElementLink>> AllLinks
			=> links.SelectMany(pair => pair.Value.Select(link => new KeyValuePair<DomainRoleInfo, ElementLink>(pair.Key, link))).ToList();

		internal void AttachLink(DomainRoleInfo role, ElementLink link)
		{
			List<ElementLink> list;
			if (!links.TryGetValue(role, out list))
				links[role] = list = new List<ElementLink>();
			list.Add(link);
		}

		internal void DetachLink(DomainRoleInfo role, ElementLink link)
		{
			List<ElementLink> list;
			if (links.TryGetValue(role, out list))
				list.Remove(link);
		}

		public void Delete() => Delete(new Guid[0]);

		/// <summary>
		/// Deletes the element with every link it plays a role in, and every element that the store's
		/// delete closure takes along, except the players of the given roles of this element.
		/// </summary>
		public void Delete(params Guid[] domainRoleIdsToNotPropagate)
		{
			if (IsDeleted)
				return;
			Transaction transaction = Store.TransactionManager.RequireTransaction();
			IElementVisitorFilter filter = Store.GetClosureFilter(ClosureType.DeleteClosure, new[] { this });
			ElementWalker walker = new ElementWalker(null, filter, true);
			List<ModelElement> doomed = new List<ModelElement>();
			Queue<ModelElement> queue = new Queue<ModelElement>();
			queue.Enqueue(this);
			while (queue.Count > 0)
			{
				ModelElement element = queue.Dequeue();
				if (element.IsDeleted || doomed.Contains(element))
					continue;
				doomed.Add(element);
				ElementLink asLink = element as ElementLink;
				if (asLink != null)
				{
					foreach (DomainRoleInfo role in asLink.GetDomainRelationship().DomainRoles)
					{
						ModelElement player = asLink.GetRolePlayer(role);
						if (player != null && !(element == this && domainRoleIdsToNotPropagate.Contains(role.Id))
							&& filter.ShouldVisitRolePlayer(walker, asLink, asLink, role, player) == VisitorFilterResult.Yes)
							queue.Enqueue(player);
					}
				}
				foreach (KeyValuePair<DomainRoleInfo, ElementLink> pair in element.AllLinks)
				{
					queue.Enqueue(pair.Value);
					ModelElement opposite = pair.Value.GetRolePlayer(pair.Key.OppositeDomainRole);
					if (opposite != null && filter.ShouldVisitRolePlayer(walker, element, pair.Value, pair.Key.OppositeDomainRole, opposite) == VisitorFilterResult.Yes)
						queue.Enqueue(opposite);
				}
			}
			foreach (ModelElement element in doomed)
				element.Remove(transaction);
		}

		/// <summary>
		/// Removing an element here adds nothing to transaction.Events, unlike construction,
		/// whereas the SDK fires its deleting and deleted rules for each element it removes.
		/// </summary>
		private void Remove(Transaction transaction)
		{
			ElementLink asLink = this as ElementLink;
			if (asLink != null)
				asLink.DetachFromPlayers();
			Partition.ElementDirectory.Remove(this);
			IsDeleted = true;
			transaction.LogUndo(() =>
			{
				IsDeleted = false;
				Partition.ElementDirectory.Add(this);
				if (asLink != null)
					asLink.AttachToPlayers();
			});
		}

		protected virtual bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype) => false;

		protected virtual void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
		}

		protected virtual void MergeDisconnect(ModelElement sourceElement)
		{
		}

		internal bool CallCanMerge(ProtoElementBase rootElement, ElementGroupPrototype prototype) => CanMerge(rootElement, prototype);
		internal void CallMergeRelate(ModelElement sourceElement, ElementGroup group) => MergeRelate(sourceElement, group);
		internal void CallMergeDisconnect(ModelElement sourceElement) => MergeDisconnect(sourceElement);

		public override string ToString()
		{
			DomainPropertyInfo name = Store == null ? null : GetDomainClass().NameDomainProperty;
			return name != null ? GetType().Name + " " + name.GetValue(this) : GetType().Name + " " + Id;
		}
	}

	[DomainObjectId("b6c0a8f1-21e7-4c4e-9d64-1c5c9f0a0003")]
	public abstract class ElementLink : ModelElement
	{
		private readonly ModelElement[] players = new ModelElement[2];

		protected ElementLink(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}

		protected ElementLink(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			foreach (RoleAssignment assignment in roleAssignments)
			{
				DomainRoleInfo role = Store.DomainDataDirectory.GetDomainRole(assignment.DomainRoleId);
				if (assignment.RolePlayer != null)
				{
					players[role.Index] = assignment.RolePlayer;
					assignment.RolePlayer.AttachLink(role, this);
				}
				else if (assignment.Moniker != null)
					SetRolePlayerMoniker(role, assignment.Moniker);
			}
			Transaction transaction = Store.TransactionManager.CurrentTransaction;
			transaction.LogUndo(DetachFromPlayers);
		}

		public DomainRelationshipInfo GetDomainRelationship() => (DomainRelationshipInfo)GetDomainClass();

		/// <summary>Whether a moniker of this link that names no element is reported to the resolver.</summary>
		internal virtual bool ReportsUnresolvedMonikers => true;

		public ReadOnlyCollection<ModelElement> LinkedElements => players.ToList().AsReadOnly();

		internal ModelElement GetRolePlayer(DomainRoleInfo role) => players[role.Index];

		internal void SetRolePlayer(DomainRoleInfo role, ModelElement player)
		{
			Transaction transaction = Store.TransactionManager.RequireTransaction();
			ModelElement old = players[role.Index];
			if (old == player)
				return;
			if (old != null && !IsDeleted)
				old.DetachLink(role, this);
			players[role.Index] = player;
			if (player != null && !IsDeleted)
				player.AttachLink(role, this);
			transaction.LogUndo(() =>
			{
				if (player != null && !IsDeleted)
					player.DetachLink(role, this);
				players[role.Index] = old;
				if (old != null && !IsDeleted)
					old.AttachLink(role, this);
			});
			if (old != null)
				transaction.Events.Add(new RuleEvent { Element = this, Role = role, OldRolePlayer = old, NewRolePlayer = player, IsRolePlayerChange = true });
		}

		/// <summary>Leaves the role to be filled when the serializing transaction commits and the moniker is resolved.</summary>
		internal void SetRolePlayerMoniker(DomainRoleInfo role, Moniker moniker)
		{
			Store.TransactionManager.RequireTransaction().Monikers.Add(new PendingMoniker { Link = this, Role = role, Moniker = moniker });
		}

		internal void DetachFromPlayers()
		{
			foreach (DomainRoleInfo role in GetDomainRelationship().DomainRoles)
				if (players[role.Index] != null)
					players[role.Index].DetachLink(role, this);
		}

		internal void AttachToPlayers()
		{
			foreach (DomainRoleInfo role in GetDomainRelationship().DomainRoles)
				if (players[role.Index] != null)
					players[role.Index].AttachLink(role, this);
		}
	}

	/// <summary>A live view of the elements linked to an element through one of its roles.</summary>
	public class LinkedElementCollection<T> : IList<T>, IList where T : ModelElement
	{
		private readonly ModelElement sourceElement;
		private readonly DomainRoleInfo role;

		public LinkedElementCollection(ModelElement sourceElement, Guid domainRoleId)
		{
			this.sourceElement = sourceElement;
			role = DomainRoleInfo.Find(sourceElement, domainRoleId);
		}

		private List<T> Items => sourceElement.GetLinks(role).Select(l => l.GetRolePlayer(role.OppositeDomainRole)).OfType<T>().ToList();

		public int Count => Items.Count;
		public bool IsReadOnly => false;
		public T this[int index] { get => Items[index]; set => throw new NotSupportedException(); }

		public void Add(T item) => sourceElement.Store.ElementFactory.CreateElementLink(role.DomainRelationship, new RoleAssignment(role.Id, sourceElement), new RoleAssignment(role.OppositeDomainRole.Id, item));

		public bool Remove(T item)
		{
			ElementLink link = sourceElement.GetLinks(role).FirstOrDefault(l => l.GetRolePlayer(role.OppositeDomainRole) == item);
			if (link == null)
				return false;
			link.Delete();
			return true;
		}

		public void Clear()
		{
			foreach (ElementLink link in sourceElement.GetLinks(role))
				link.Delete();
		}

		public bool Contains(T item) => Items.Contains(item);
		public int IndexOf(T item) => Items.IndexOf(item);
		public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);
		/// <summary>
		/// Insert throws in this stub, while the SDK's LinkedElementCollection adds a link to the
		/// item at the given index.
		/// </summary>
		public void Insert(int index, T item) => throw new NotSupportedException();
		public void RemoveAt(int index) => Remove(this[index]);
		public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		object IList.this[int index] { get => this[index]; set => throw new NotSupportedException(); }
		bool IList.IsFixedSize => false;
		bool ICollection.IsSynchronized => false;
		object ICollection.SyncRoot => this;
		int IList.Add(object value) { Add((T)value); return Count - 1; }
		bool IList.Contains(object value) => value is T && Contains((T)value);
		int IList.IndexOf(object value) => value is T ? IndexOf((T)value) : -1;
		void IList.Insert(int index, object value) => throw new NotSupportedException();
		void IList.Remove(object value) => Remove((T)value);
		void ICollection.CopyTo(Array array, int index) => ((ICollection)Items).CopyTo(array, index);
	}

	public class PropertyAssignment
	{
		public PropertyAssignment(Guid propertyId, object value)
		{
			PropertyId = propertyId;
			Value = value;
		}

		public Guid PropertyId { get; }
		public object Value { get; }
	}

	public class RoleAssignment
	{
		public RoleAssignment(Guid domainRoleId, ModelElement rolePlayer)
		{
			DomainRoleId = domainRoleId;
			RolePlayer = rolePlayer;
		}

		public RoleAssignment(Guid domainRoleId, Moniker moniker)
		{
			DomainRoleId = domainRoleId;
			Moniker = moniker;
		}

		public Guid DomainRoleId { get; }
		public ModelElement RolePlayer { get; }
		public Moniker Moniker { get; }

		/// <summary>An empty role, filled later with DomainRoleInfo.SetRolePlayer.</summary>
		public static RoleAssignment CreatePlaceholderRoleAssignment(Guid domainRoleId) => new RoleAssignment(domainRoleId, (ModelElement)null);
	}

	public class ElementFactory
	{
		/// <summary>The property id under which a PropertyAssignment gives a new element its Id.</summary>
		public static readonly Guid IdPropertyAssignment = new Guid("b6c0a8f1-21e7-4c4e-9d64-1c5c9f0a00ff");

		private readonly Store store;

		internal ElementFactory(Store store)
		{
			this.store = store;
		}

		public ModelElement CreateElement(Guid domainClassId, params PropertyAssignment[] propertyAssignments)
		{
			DomainClassInfo info = store.DomainDataDirectory.GetDomainClass(domainClassId);
			return info.DomainModel.DomainModel.CreateElement(store.DefaultPartition, info.ImplementationClass, propertyAssignments);
		}

		internal ElementLink CreateElementLink(DomainRelationshipInfo relationship, params RoleAssignment[] roleAssignments)
		{
			ModelElement player = roleAssignments.Select(r => r.RolePlayer).First(p => p != null);
			return relationship.DomainModel.DomainModel.CreateElementLink(player.Partition, relationship.ImplementationClass, roleAssignments, null);
		}
	}

	public enum VisitorFilterResult { DoNotCare, Yes, Never }

	public interface IElementVisitorFilter
	{
		VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);
		VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
	}

	public interface IElementVisitor
	{
		void StartTraverse(ElementWalker walker);
		bool Visit(ElementWalker walker, ModelElement element);
		void EndTraverse(ElementWalker walker);
	}

	/// <summary>Answers Never if any filter does, else Yes if any does.</summary>
	public class ChainingElementVisitorFilter : IElementVisitorFilter
	{
		private readonly List<IElementVisitorFilter> filters = new List<IElementVisitorFilter>();

		public void AddFilter(IElementVisitorFilter filter) => filters.Add(filter);

		private static VisitorFilterResult Combine(IEnumerable<VisitorFilterResult> results)
		{
			List<VisitorFilterResult> all = results.ToList();
			return all.Contains(VisitorFilterResult.Never) ? VisitorFilterResult.Never
				: all.Contains(VisitorFilterResult.Yes) ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
			=> Combine(filters.Select(f => f.ShouldVisitRelationship(walker, sourceElement, sourceRoleInfo, domainRelationshipInfo, targetRelationship)));

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
			=> Combine(filters.Select(f => f.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer)));
	}

	/// <summary>Visits the links of embedding relationships and the children they embed.</summary>
	public class EmbeddingVisitorFilter : IElementVisitorFilter
	{
		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
			=> sourceRoleInfo.IsEmbedding ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
			=> targetDomainRole.IsEmbedded ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
	}

	/// <summary>Walks from an element along the links and role players that its filter answers Yes to.</summary>
	public class ElementWalker
	{
		private readonly IElementVisitor visitor;
		private readonly IElementVisitorFilter filter;
		private readonly bool includeLinks;
		private readonly HashSet<ModelElement> visited = new HashSet<ModelElement>();

		public ElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks)
		{
			this.visitor = visitor;
			this.filter = filter;
			this.includeLinks = includeLinks;
		}

		public void DoTraverse(ModelElement rootElement)
		{
			visitor.StartTraverse(this);
			Traverse(rootElement);
			visitor.EndTraverse(this);
		}

		private void Traverse(ModelElement element)
		{
			if (!visited.Add(element) || !visitor.Visit(this, element))
				return;
			foreach (KeyValuePair<DomainRoleInfo, ElementLink> pair in element.AllLinks)
			{
				ElementLink link = pair.Value;
				if (filter.ShouldVisitRelationship(this, element, pair.Key, link.GetDomainRelationship(), link) != VisitorFilterResult.Yes)
					continue;
				if (includeLinks && visited.Add(link) && !visitor.Visit(this, link))
					continue;
				ModelElement opposite = link.GetRolePlayer(pair.Key.OppositeDomainRole);
				if (opposite != null && filter.ShouldVisitRolePlayer(this, element, link, pair.Key.OppositeDomainRole, opposite) == VisitorFilterResult.Yes)
					Traverse(opposite);
			}
		}
	}

	public class DepthFirstElementWalker : ElementWalker
	{
		public DepthFirstElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks)
			: base(visitor, filter, includeLinks)
		{
		}
	}
}
