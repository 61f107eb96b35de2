// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): domain models and the
// reflection the store builds from them (classes, relationships, roles, properties), read from
// GetGeneratedDomainModelTypes/Properties/Roles and the Domain* attributes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling
{
	public enum ClosureType { CopyClosure, DeleteClosure }
	public enum DomainRoleOrder { Source, Target }
	public enum Multiplicity { ZeroMany, ZeroOne, One, OneMany }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class DomainObjectIdAttribute : Attribute
	{
		public DomainObjectIdAttribute(string id)
		{
			Id = new Guid(id);
		}

		public Guid Id { get; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DomainRelationshipAttribute : Attribute
	{
		public bool IsEmbedding { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class DomainRoleAttribute : Attribute
	{
		public DomainRoleAttribute(DomainRoleOrder order)
		{
			Order = order;
		}

		public DomainRoleOrder Order { get; }
		public Multiplicity Multiplicity { get; set; }
		public bool PropagatesCopy { get; set; }
		public bool PropagatesDelete { get; set; }
		public string PropertyDisplayNameKey { get; set; }
		public string PropertyName { get; set; }
	}

	public abstract class DomainModel
	{
		protected DomainModel(Store store, Guid id)
		{
			Store = store;
			Id = id;
		}

		public Store Store { get; }
		public Guid Id { get; }

		protected virtual Type[] GetGeneratedDomainModelTypes() => Type.EmptyTypes;
		protected virtual DomainMemberInfo[] GetGeneratedDomainProperties() => new DomainMemberInfo[0];
		protected virtual DomainRolePlayerInfo[] GetGeneratedDomainRoles() => new DomainRolePlayerInfo[0];
		public virtual ResourceManager ResourceManager => null;

		public virtual ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
			=> (ModelElement)Activator.CreateInstance(elementType, partition, propertyAssignments ?? new PropertyAssignment[0]);

		public virtual ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			=> (ElementLink)Activator.CreateInstance(elementLinkType, partition, roleAssignments, propertyAssignments ?? new PropertyAssignment[0]);

		public virtual IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements) => null;

		internal void Register(DomainDataDirectory directory, RuleManager rules)
		{
			DomainModelInfo info = new DomainModelInfo(this);
			foreach (Type type in GetGeneratedDomainModelTypes())
			{
				if (typeof(Rule).IsAssignableFrom(type))
					rules.Register(type);
				else
					directory.AddClass(type, info);
			}
			foreach (DomainMemberInfo property in GetGeneratedDomainProperties())
				directory.GetDomainClass(property.ImplementationClass).AddProperty(new DomainPropertyInfo(directory.GetDomainClass(property.ImplementationClass), property.Name, property.Id, property.HandlerType));
			foreach (DomainRolePlayerInfo role in GetGeneratedDomainRoles())
				((DomainRelationshipInfo)directory.GetDomainClass(role.RelationshipType)).AddRole(directory, role.Name, role.Id);
		}

		protected class DomainMemberInfo
		{
			public DomainMemberInfo(Type implementationClass, string name, Guid id, Type handlerType)
			{
				ImplementationClass = implementationClass;
				Name = name;
				Id = id;
				HandlerType = handlerType;
			}

			internal Type ImplementationClass { get; }
			internal string Name { get; }
			internal Guid Id { get; }
			internal Type HandlerType { get; }
		}

		protected class DomainRolePlayerInfo
		{
			public DomainRolePlayerInfo(Type relationshipType, string name, Guid id)
			{
				RelationshipType = relationshipType;
				Name = name;
				Id = id;
			}

			internal Type RelationshipType { get; }
			internal string Name { get; }
			internal Guid Id { get; }
		}
	}

	public class DomainModelInfo
	{
		internal DomainModelInfo(DomainModel model)
		{
			DomainModel = model;
		}

		internal DomainModel DomainModel { get; }
		public Guid Id => DomainModel.Id;
	}

	public class DomainDataDirectory
	{
		private readonly Store store;
		private readonly Dictionary<Guid, DomainClassInfo> classes = new Dictionary<Guid, DomainClassInfo>();
		private readonly Dictionary<Type, DomainClassInfo> classesByType = new Dictionary<Type, DomainClassInfo>();
		private readonly Dictionary<Guid, DomainRoleInfo> roles = new Dictionary<Guid, DomainRoleInfo>();
		private readonly Dictionary<Guid, DomainPropertyInfo> properties = new Dictionary<Guid, DomainPropertyInfo>();

		internal DomainDataDirectory(Store store)
		{
			this.store = store;
		}

		internal void AddClass(Type type, DomainModelInfo model)
		{
			if (classesByType.ContainsKey(type))
				return;
			DomainObjectIdAttribute id = (DomainObjectIdAttribute)type.GetCustomAttribute(typeof(DomainObjectIdAttribute), false);
			DomainClassInfo info = typeof(ElementLink).IsAssignableFrom(type)
				? new DomainRelationshipInfo(type, id.Id, model)
				: new DomainClassInfo(type, id.Id, model);
			classes[info.Id] = info;
			classesByType[type] = info;
			for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
			{
				DomainClassInfo baseClass;
				if (classesByType.TryGetValue(baseType, out baseClass))
				{
					info.BaseDomainClass = baseClass;
					break;
				}
			}
			foreach (DomainClassInfo other in classesByType.Values)
			{
				if (other != info && other.ImplementationClass.IsSubclassOf(type))
				{
					DomainClassInfo nearest = other.BaseDomainClass;
					if (nearest == null || type.IsSubclassOf(nearest.ImplementationClass))
						other.BaseDomainClass = info;
				}
			}
		}

		internal void AddRole(DomainRoleInfo role) => roles[role.Id] = role;
		internal void AddProperty(DomainPropertyInfo property) => properties[property.Id] = property;

		public DomainClassInfo GetDomainClass(Guid domainClassId)
		{
			DomainClassInfo info = FindDomainClass(domainClassId);
			if (info == null)
				throw new ArgumentException("Unknown domain class " + domainClassId, nameof(domainClassId));
			return info;
		}

		public DomainClassInfo FindDomainClass(Guid domainClassId)
		{
			DomainClassInfo info;
			return classes.TryGetValue(domainClassId, out info) ? info : null;
		}

		public DomainClassInfo GetDomainClass(Type implementationClass)
		{
			for (Type type = implementationClass; type != null; type = type.BaseType)
			{
				DomainClassInfo info;
				if (classesByType.TryGetValue(type, out info))
					return info;
			}
			throw new ArgumentException("The type " + implementationClass.Name + " belongs to no domain model loaded in the store.", nameof(implementationClass));
		}

		public DomainRoleInfo GetDomainRole(Guid domainRoleId)
		{
			DomainRoleInfo info;
			if (!roles.TryGetValue(domainRoleId, out info))
				throw new ArgumentException("Unknown domain role " + domainRoleId, nameof(domainRoleId));
			return info;
		}

		public DomainPropertyInfo GetDomainProperty(Guid domainPropertyId)
		{
			DomainPropertyInfo info;
			if (!properties.TryGetValue(domainPropertyId, out info))
				throw new ArgumentException("Unknown domain property " + domainPropertyId, nameof(domainPropertyId));
			return info;
		}

		internal IEnumerable<DomainClassInfo> Classes => classes.Values;
	}

	public class DomainClassInfo
	{
		private readonly List<DomainPropertyInfo> localProperties = new List<DomainPropertyInfo>();
		internal readonly List<DomainRoleInfo> LocalRolesPlayed = new List<DomainRoleInfo>();

		internal DomainClassInfo(Type implementationClass, Guid id, DomainModelInfo model)
		{
			ImplementationClass = implementationClass;
			Id = id;
			DomainModel = model;
		}

		public Guid Id { get; }
		public string Name => ImplementationClass.Name;
		public Type ImplementationClass { get; }
		public DomainModelInfo DomainModel { get; }
		public DomainClassInfo BaseDomainClass { get; internal set; }

		private DomainDataDirectory Directory => DomainModel.DomainModel.Store.DomainDataDirectory;

		public ReadOnlyCollection<DomainClassInfo> AllDescendants
			=> Directory.Classes.Where(c => c != this && c.IsDerivedFrom(Id)).ToList().AsReadOnly();

		public ReadOnlyCollection<DomainPropertyInfo> AllDomainProperties
			=> (BaseDomainClass == null ? localProperties : BaseDomainClass.AllDomainProperties.Concat(localProperties)).ToList().AsReadOnly();

		public ReadOnlyCollection<DomainRoleInfo> AllDomainRolesPlayed
			=> (BaseDomainClass == null ? LocalRolesPlayed : BaseDomainClass.AllDomainRolesPlayed.Concat(LocalRolesPlayed)).ToList().AsReadOnly();

		/// <summary>The string property that names an element: a domain property called Name, or ending in Name.</summary>
		public DomainPropertyInfo NameDomainProperty
			=> AllDomainProperties.FirstOrDefault(p => p.PropertyType == typeof(string) && p.Name == "Name")
			?? AllDomainProperties.FirstOrDefault(p => p.PropertyType == typeof(string) && p.Name.EndsWith("Name", StringComparison.Ordinal));

		public bool IsDerivedFrom(Guid domainClassId)
		{
			for (DomainClassInfo info = this; info != null; info = info.BaseDomainClass)
				if (info.Id == domainClassId)
					return true;
			return false;
		}

		internal void AddProperty(DomainPropertyInfo property)
		{
			localProperties.Add(property);
			Directory.AddProperty(property);
		}

		public static ModelElement FindEmbeddingElement(ModelElement element)
		{
			foreach (DomainRoleInfo role in element.GetDomainClass().AllDomainRolesPlayed)
			{
				if (role.IsEmbedded)
				{
					ElementLink link = element.GetLinks(role).FirstOrDefault();
					if (link != null)
						return DomainRoleInfo.GetRolePlayer(link, role.OppositeDomainRole.Id);
				}
			}
			return null;
		}

		public static bool HasNameProperty(ModelElement element) => element.GetDomainClass().NameDomainProperty != null;

		/// <summary>Gives the element a name that no sibling under the same embedding parent has.</summary>
		public static void SetUniqueName(ModelElement element)
		{
			DomainPropertyInfo nameProperty = element.GetDomainClass().NameDomainProperty;
			if (nameProperty == null)
				return;
			string baseName = element.GetDomainClass().Name;
			ModelElement parent = FindEmbeddingElement(element);
			IEnumerable<ModelElement> siblings = parent == null
				? element.Partition.ElementDirectory.AllElements
				: parent.GetDomainClass().AllDomainRolesPlayed.Where(r => r.IsEmbedding).SelectMany(r => DomainRoleInfo.GetElementLinks<ElementLink>(parent, r.Id)).Select(l => DomainRoleInfo.GetRolePlayer(l, DomainRoleInfo.GetRole(l, parent).OppositeDomainRole.Id));
			HashSet<string> names = new HashSet<string>(siblings.Where(s => s != element && s.GetDomainClass().NameDomainProperty != null).Select(s => s.GetDomainClass().NameDomainProperty.GetValue(s) as string));
			int i = 1;
			while (names.Contains(baseName + i))
				i++;
			nameProperty.SetValue(element, baseName + i);
		}
	}

	public class DomainRelationshipInfo : DomainClassInfo
	{
		private readonly List<DomainRoleInfo> roles = new List<DomainRoleInfo>();

		internal DomainRelationshipInfo(Type implementationClass, Guid id, DomainModelInfo model)
			: base(implementationClass, id, model)
		{
			DomainRelationshipAttribute attribute = (DomainRelationshipAttribute)implementationClass.GetCustomAttribute(typeof(DomainRelationshipAttribute), false);
			IsEmbedding = attribute != null && attribute.IsEmbedding;
		}

		public bool IsEmbedding { get; }

		/// <summary>Source role first, then target.</summary>
		public ReadOnlyCollection<DomainRoleInfo> DomainRoles
			=> (roles.Count == 0 && BaseDomainClass is DomainRelationshipInfo ? ((DomainRelationshipInfo)BaseDomainClass).DomainRoles : roles.OrderBy(r => r.IsSource ? 0 : 1).ToList().AsReadOnly());

		internal void AddRole(DomainDataDirectory directory, string name, Guid id)
		{
			PropertyInfo property = ImplementationClass.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			DomainRoleAttribute attribute = (DomainRoleAttribute)property.GetCustomAttribute(typeof(DomainRoleAttribute), false);
			DomainRoleInfo role = new DomainRoleInfo(this, name, id, directory.GetDomainClass(property.PropertyType), attribute);
			roles.Add(role);
			directory.AddRole(role);
			role.RolePlayer.LocalRolesPlayed.Add(role);
		}
	}

	public class DomainRoleInfo
	{
		private readonly DomainRoleAttribute attribute;

		internal DomainRoleInfo(DomainRelationshipInfo relationship, string name, Guid id, DomainClassInfo rolePlayer, DomainRoleAttribute attribute)
		{
			DomainRelationship = relationship;
			Name = name;
			Id = id;
			RolePlayer = rolePlayer;
			this.attribute = attribute;
		}

		public Guid Id { get; }
		public string Name { get; }
		public DomainRelationshipInfo DomainRelationship { get; }
		public DomainClassInfo RolePlayer { get; }
		public bool IsSource => attribute.Order == DomainRoleOrder.Source;
		public DomainRoleInfo OppositeDomainRole => DomainRelationship.DomainRoles.First(r => r != this);
		/// <summary>The parent's role in an embedding relationship.</summary>
		public bool IsEmbedding => DomainRelationship.IsEmbedding && IsSource;
		/// <summary>The child's role in an embedding relationship.</summary>
		public bool IsEmbedded => DomainRelationship.IsEmbedding && !IsSource;
		internal int Index => IsSource ? 0 : 1;

		internal static DomainRoleInfo Find(ModelElement element, Guid roleId) => element.Store.DomainDataDirectory.GetDomainRole(roleId);

		internal static DomainRoleInfo GetRole(ElementLink link, ModelElement player)
			=> link.GetDomainRelationship().DomainRoles.First(r => link.GetRolePlayer(r) == player);

		public static ReadOnlyCollection<T> GetElementLinks<T>(ModelElement element, Guid domainRoleId) where T : ElementLink
			=> element.GetLinks(Find(element, domainRoleId)).OfType<T>().ToList().AsReadOnly();

		public static ModelElement GetLinkedElement(ModelElement element, Guid domainRoleId)
		{
			DomainRoleInfo role = Find(element, domainRoleId);
			ElementLink link = element.GetLinks(role).FirstOrDefault();
			return link == null ? null : link.GetRolePlayer(role.OppositeDomainRole);
		}

		/// <summary>Replaces the element's links in the role by one to the new element, or by none.</summary>
		public static void SetLinkedElement(ModelElement element, Guid domainRoleId, ModelElement newElement)
		{
			DomainRoleInfo role = Find(element, domainRoleId);
			ElementLink existing = element.GetLinks(role).FirstOrDefault();
			if (existing != null && existing.GetRolePlayer(role.OppositeDomainRole) == newElement)
				return;
			foreach (ElementLink link in element.GetLinks(role).ToList())
				link.Delete();
			if (newElement != null)
				element.Store.ElementFactory.CreateElementLink(role.DomainRelationship, new RoleAssignment(role.Id, element), new RoleAssignment(role.OppositeDomainRole.Id, newElement));
		}

		public static ModelElement GetRolePlayer(ElementLink link, Guid domainRoleId) => link.GetRolePlayer(Find(link, domainRoleId));

		public static void SetRolePlayer(ElementLink link, Guid domainRoleId, ModelElement rolePlayer) => link.SetRolePlayer(Find(link, domainRoleId), rolePlayer);

		public static void SetRolePlayerMoniker(ElementLink link, Guid domainRoleId, Moniker moniker) => link.SetRolePlayerMoniker(Find(link, domainRoleId), moniker);
	}

	public class DomainPropertyInfo
	{
		private readonly DomainPropertyValueHandler handler;

		internal DomainPropertyInfo(DomainClassInfo domainClass, string name, Guid id, Type handlerType)
		{
			DomainClass = domainClass;
			Name = name;
			Id = id;
			handler = (DomainPropertyValueHandler)handlerType.GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
		}

		public Guid Id { get; }
		public string Name { get; }
		public DomainClassInfo DomainClass { get; }
		public Type PropertyType => handler.ValueType;
		public object GetValue(ModelElement element) => handler.GetValueAsObject(element);
		public void SetValue(ModelElement element, object value) => handler.SetValueAsObject(element, value);
	}

	public abstract class DomainPropertyValueHandler
	{
		internal abstract Type ValueType { get; }
		internal abstract object GetValueAsObject(ModelElement element);
		internal abstract void SetValueAsObject(ModelElement element, object value);
	}

	public abstract class DomainPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler where TElement : ModelElement
	{
		protected DomainPropertyValueHandler()
		{
		}

		public abstract Guid DomainPropertyId { get; }
		public abstract TValue GetValue(TElement element);
		public abstract void SetValue(TElement element, TValue newValue);

		internal override Type ValueType => typeof(TValue);
		internal override object GetValueAsObject(ModelElement element) => GetValue((TElement)element);
		internal override void SetValueAsObject(ModelElement element, object value) => SetValue((TElement)element, (TValue)value);

		/// <summary>A property may change only inside a transaction.</summary>
		protected void ValueChanging(TElement element, TValue oldValue, TValue newValue)
		{
			if (element.Store != null && !element.Store.TransactionManager.Undoing)
				element.Store.TransactionManager.RequireTransaction();
		}

		/// <summary>Logs the change so that a rollback restores the old value.</summary>
		protected void ValueChanged(TElement element, TValue oldValue, TValue newValue)
		{
			// Here the stub only logs an undo step that restores the old value. The Modeling SDK
			// also records the property change so that change rules and ElementPropertyChanged
			// events fire for it.
			if (element.Store != null && element.Store.TransactionManager.CurrentTransaction != null)
				element.Store.TransactionManager.CurrentTransaction.LogUndo(() => SetValue(element, oldValue));
		}
	}
}
