// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): the in-memory store,
// its partitions and element directory, nested transactions with commit and rollback, and the rules
// that fire when the outermost transaction commits. Written from the project's calls only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	public class Store : IDisposable
	{
		private readonly Dictionary<Guid, IMonikerResolver> monikerResolvers = new Dictionary<Guid, IMonikerResolver>();
		private readonly List<DomainModel> domainModels = new List<DomainModel>();
		private readonly List<Partition> partitions = new List<Partition>();

		public Store(IServiceProvider serviceProvider)
		{
			ServiceProvider = serviceProvider;
			DomainDataDirectory = new DomainDataDirectory(this);
			RuleManager = new RuleManager();
			TransactionManager = new TransactionManager(this);
			ElementFactory = new ElementFactory(this);
			ElementDirectory = new ElementDirectory(this, null);
			DefaultPartition = new Partition(this);
			LoadDomainModels(typeof(CoreDomainModel));
		}

		public IServiceProvider ServiceProvider { get; }
		public DomainDataDirectory DomainDataDirectory { get; }
		public RuleManager RuleManager { get; }
		public TransactionManager TransactionManager { get; }
		public ElementFactory ElementFactory { get; }
		public ElementDirectory ElementDirectory { get; }
		public Partition DefaultPartition { get; }
		public bool TransactionActive => TransactionManager.CurrentTransaction != null;
		internal IList<Partition> Partitions => partitions;

		public void LoadDomainModels(params Type[] domainModelTypes)
		{
			foreach (Type type in domainModelTypes)
			{
				if (domainModels.Any(m => m.GetType() == type))
					continue;
				DomainModel model = (DomainModel)Activator.CreateInstance(type, this);
				domainModels.Add(model);
				model.Register(DomainDataDirectory, RuleManager);
			}
		}

		public void AddMonikerResolver(Guid domainModelId, IMonikerResolver resolver) => monikerResolvers[domainModelId] = resolver;

		public IMonikerResolver FindMonikerResolver(Guid domainModelId)
		{
			IMonikerResolver resolver;
			return monikerResolvers.TryGetValue(domainModelId, out resolver) ? resolver : null;
		}

		/// <summary>The filter that the loaded domain models give for a closure, chained.</summary>
		internal IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> roots)
		{
			ChainingElementVisitorFilter chain = new ChainingElementVisitorFilter();
			foreach (DomainModel model in domainModels)
			{
				IElementVisitorFilter filter = model.GetClosureFilter(type, roots);
				if (filter != null)
					chain.AddFilter(filter);
			}
			return chain;
		}

		/// <summary>
		/// Disposing does nothing in this stub: partitions, elements and rules stay as they were.
		/// In the Modeling SDK, disposing a store tears it down.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class Partition
	{
		public Partition(Store store)
		{
			Store = store;
			ElementDirectory = new ElementDirectory(store, this);
			store.Partitions.Add(this);
		}

		public Store Store { get; }
		public ElementDirectory ElementDirectory { get; }
		public DomainDataDirectory DomainDataDirectory => Store.DomainDataDirectory;
	}

	/// <summary>The elements of one partition, or (with no partition) of the whole store, in the order they were added.</summary>
	public class ElementDirectory
	{
		private readonly Store store;
		private readonly Partition partition;
		private readonly List<ModelElement> elements = new List<ModelElement>();

		internal ElementDirectory(Store store, Partition partition)
		{
			this.store = store;
			this.partition = partition;
		}

		private IEnumerable<ModelElement> Elements => partition != null ? elements : store.Partitions.SelectMany(p => p.ElementDirectory.elements);

		public ReadOnlyCollection<ModelElement> AllElements => Elements.ToList().AsReadOnly();

		public ReadOnlyCollection<ModelElement> FindElements(Guid domainClassId)
		{
			DomainClassInfo domainClass = store.DomainDataDirectory.GetDomainClass(domainClassId);
			return Elements.Where(e => e.GetDomainClass().IsDerivedFrom(domainClass.Id)).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<T> FindElements<T>() where T : ModelElement => Elements.OfType<T>().ToList().AsReadOnly();

		internal void Add(ModelElement element) => elements.Add(element);
		internal void Remove(ModelElement element) => elements.Remove(element);
	}

	public class TransactionManager
	{
		private readonly Store store;

		internal TransactionManager(Store store)
		{
			this.store = store;
		}

		public Transaction CurrentTransaction { get; internal set; }

		public Transaction BeginTransaction(string name) => BeginTransaction(name, false);

		public Transaction BeginTransaction(string name, bool isSerializing)
		{
			Transaction transaction = new Transaction(store, CurrentTransaction, name, isSerializing);
			CurrentTransaction = transaction;
			return transaction;
		}

		/// <summary>Runs an undo step without logging what it changes.</summary>
		internal bool Undoing { get; set; }

		internal Transaction RequireTransaction()
		{
			if (CurrentTransaction == null)
				throw new InvalidOperationException("The store can be changed only inside a transaction.");
			return CurrentTransaction;
		}
	}

	public class Transaction : IDisposable
	{
		private readonly Store store;
		private readonly List<Action> undo = new List<Action>();
		internal readonly List<RuleEvent> Events = new List<RuleEvent>();
		internal readonly List<PendingMoniker> Monikers = new List<PendingMoniker>();

		internal Transaction(Store store, Transaction parent, string name, bool isSerializing)
		{
			this.store = store;
			Parent = parent;
			Name = name;
			IsSerializing = isSerializing;
			IsActive = true;
		}

		public string Name { get; }
		public Transaction Parent { get; }
		public bool IsActive { get; private set; }
		public bool IsSerializing { get; }
		public Transaction TopLevelTransaction => Parent == null ? this : Parent.TopLevelTransaction;

		internal void LogUndo(Action action)
		{
			if (!store.TransactionManager.Undoing)
				undo.Add(action);
		}

		public void Commit()
		{
			CheckCurrent();
			if (IsSerializing)
				MonikerResolution.ResolvePending(store, this);
			if (Parent == null)
				RuleManager.FireRules(store, this);
			IsActive = false;
			store.TransactionManager.CurrentTransaction = Parent;
			if (Parent != null)
			{
				Parent.undo.AddRange(undo);
				Parent.Events.AddRange(Events);
				Parent.Monikers.AddRange(Monikers);
			}
		}

		public void Rollback()
		{
			CheckCurrent();
			store.TransactionManager.Undoing = true;
			try
			{
				for (int i = undo.Count - 1; i >= 0; i--)
					undo[i]();
			}
			finally
			{
				store.TransactionManager.Undoing = false;
			}
			IsActive = false;
			store.TransactionManager.CurrentTransaction = Parent;
		}

		private void CheckCurrent()
		{
			if (!IsActive || store.TransactionManager.CurrentTransaction != this)
				throw new InvalidOperationException("Transaction '" + Name + "' is not the active transaction.");
		}

		public void Dispose()
		{
			if (IsActive)
			{
				while (store.TransactionManager.CurrentTransaction != this)
					store.TransactionManager.CurrentTransaction.Dispose();
				Rollback();
			}
		}
	}

	/// <summary>A change that rules are told of when the outermost transaction commits.</summary>
	internal sealed class RuleEvent
	{
		internal ModelElement Element;
		internal DomainRoleInfo Role;
		internal ModelElement OldRolePlayer;
		internal ModelElement NewRolePlayer;
		internal bool IsRolePlayerChange;
	}

	internal sealed class PendingMoniker
	{
		internal ElementLink Link;
		internal DomainRoleInfo Role;
		internal Moniker Moniker;
	}

	public enum TimeToFire { TopLevelCommit, LocalCommit, Inline }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RuleOnAttribute : Attribute
	{
		public RuleOnAttribute(Type typeRuleOn)
		{
			TypeRuleOn = typeRuleOn;
		}

		public Type TypeRuleOn { get; }
		/// <summary>
		/// This stub stores FireTime but never reads it, so every rule fires at the top-level
		/// commit. In the Modeling SDK, LocalCommit and Inline rules fire earlier.
		/// </summary>
		public TimeToFire FireTime { get; set; }
		public bool InitiallyDisabled { get; set; }
		public int Priority { get; set; }
	}

	public abstract class Rule
	{
	}

	public abstract class AddRule : Rule
	{
		public virtual void ElementAdded(ElementAddedEventArgs e)
		{
		}
	}

	public abstract class RolePlayerChangeRule : Rule
	{
		public virtual void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
		}
	}

	public class ElementAddedEventArgs : EventArgs
	{
		public ElementAddedEventArgs(ModelElement element)
		{
			ModelElement = element;
		}

		public ModelElement ModelElement { get; }
	}

	public class RolePlayerChangedEventArgs : EventArgs
	{
		public RolePlayerChangedEventArgs(ElementLink link, DomainRoleInfo role, ModelElement oldRolePlayer, ModelElement newRolePlayer)
		{
			ElementLink = link;
			DomainRole = role;
			OldRolePlayer = oldRolePlayer;
			NewRolePlayer = newRolePlayer;
		}

		public ElementLink ElementLink { get; }
		public DomainRoleInfo DomainRole { get; }
		public ModelElement OldRolePlayer { get; }
		public ModelElement NewRolePlayer { get; }
	}

	public class RuleManager
	{
		private sealed class Entry
		{
			internal Rule Rule;
			internal Type TypeRuleOn;
			internal int Priority;
			internal bool Enabled;
		}

		private readonly List<Entry> entries = new List<Entry>();

		internal void Register(Type ruleType)
		{
			if (entries.Any(e => e.Rule.GetType() == ruleType))
				return;
			Rule rule = (Rule)Activator.CreateInstance(ruleType, true);
			foreach (RuleOnAttribute on in ruleType.GetCustomAttributes(typeof(RuleOnAttribute), false))
				entries.Add(new Entry { Rule = rule, TypeRuleOn = on.TypeRuleOn, Priority = on.Priority, Enabled = !on.InitiallyDisabled });
		}

		public void EnableRule(Type ruleType) => SetEnabled(ruleType, true);
		public void DisableRule(Type ruleType) => SetEnabled(ruleType, false);

		private void SetEnabled(Type ruleType, bool enabled)
		{
			foreach (Entry entry in entries.Where(e => e.Rule.GetType() == ruleType))
				entry.Enabled = enabled;
		}

		/// <summary>Tells the enabled rules of the changes, in priority order, until no rule makes more.</summary>
		internal static void FireRules(Store store, Transaction transaction)
		{
			int done = 0;
			while (done < transaction.Events.Count)
			{
				List<RuleEvent> batch = transaction.Events.Skip(done).ToList();
				done = transaction.Events.Count;
				// Only add and role-player-change events reach rules in this stub. The Modeling
				// SDK also raises change, delete and other rule kinds, which have no counterpart
				// here.
				var calls = from ev in batch.Select((ev, order) => new { ev, order })
							from entry in store.RuleManager.entries
							where entry.Enabled && entry.TypeRuleOn.IsInstanceOfType(ev.ev.Element)
								&& (ev.ev.IsRolePlayerChange ? entry.Rule is RolePlayerChangeRule : entry.Rule is AddRule)
							orderby entry.Priority, ev.order
							select new { ev.ev, entry.Rule };
				foreach (var call in calls.ToList())
				{
					if (call.ev.IsRolePlayerChange)
						((RolePlayerChangeRule)call.Rule).RolePlayerChanged(new RolePlayerChangedEventArgs((ElementLink)call.ev.Element, call.ev.Role, call.ev.OldRolePlayer, call.ev.NewRolePlayer));
					else if (!call.ev.Element.IsDeleted)
						((AddRule)call.Rule).ElementAdded(new ElementAddedEventArgs(call.ev.Element));
				}
			}
		}
	}
}
