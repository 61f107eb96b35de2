// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Validation): runs the
// [ValidationMethod]s of elements whose classes are ValidationState.Enabled, for given categories,
// and hands each message to the observers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling.Validation
{
	[Flags]
	public enum ValidationCategories
	{
		None = 0,
		Open = 1,
		Save = 2,
		Menu = 4,
		Custom = 8,
		Load = 16,
	}

	public enum ValidationState { Enabled, Disabled, Inherited }

	public enum ViolationType { Error, Warning, Message }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ValidationStateAttribute : Attribute
	{
		public ValidationStateAttribute(ValidationState state)
		{
			State = state;
		}

		public ValidationState State { get; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ValidationMethodAttribute : Attribute
	{
		public ValidationMethodAttribute(ValidationCategories categories)
		{
			Categories = categories;
		}

		public ValidationCategories Categories { get; }
	}

	public class ValidationMessage
	{
		public ValidationMessage(ViolationType type, string description, string code, IList<ModelElement> elements)
		{
			Type = type;
			Description = description;
			Code = code;
			ReferencedModelElements = new ReadOnlyCollection<ModelElement>(elements);
		}

		public ViolationType Type { get; }
		public string Description { get; }
		public string Code { get; }
		public ReadOnlyCollection<ModelElement> ReferencedModelElements { get; }
		public string File { get; set; }
		public int Line { get; set; }
		public int Column { get; set; }

		public override string ToString() => Type + " " + Code + ": " + Description;
	}

	public class ValidationContext
	{
		private readonly ValidationController controller;

		internal ValidationContext(ValidationController controller)
		{
			this.controller = controller;
		}

		public void LogViolation(ViolationType type, string message, string code, params ModelElement[] elements)
			=> controller.AddMessage(new ValidationMessage(type, message, code, elements));

		public void LogError(string message, string code, params ModelElement[] elements) => LogViolation(ViolationType.Error, message, code, elements);
		public void LogMessage(string message, string code, params ModelElement[] elements) => LogViolation(ViolationType.Message, message, code, elements);
	}

	public abstract class ValidationMessageObserver
	{
		protected ValidationMessageObserver()
		{
		}

		protected virtual void OnValidationMessageAdded(ValidationMessage addedMessage)
		{
		}

		protected virtual void OnValidationMessagesCleared()
		{
		}

		internal void MessageAdded(ValidationMessage message) => OnValidationMessageAdded(message);
		internal void MessagesCleared() => OnValidationMessagesCleared();
	}

	public class ValidationController
	{
		private readonly List<ValidationMessageObserver> observers = new List<ValidationMessageObserver>();
		private readonly List<ValidationMessage> messages = new List<ValidationMessage>();

		public ReadOnlyCollection<ValidationMessage> ValidationMessages => messages.AsReadOnly();
		public IEnumerable<ValidationMessage> ErrorMessages => messages.Where(m => m.Type == ViolationType.Error);

		public void AddObserver(ValidationMessageObserver observer) => observers.Add(observer);
		public void RemoveObserver(ValidationMessageObserver observer) => observers.Remove(observer);

		public void ClearMessages()
		{
			messages.Clear();
			foreach (ValidationMessageObserver observer in observers.ToList())
				observer.MessagesCleared();
		}

		internal void AddMessage(ValidationMessage message)
		{
			messages.Add(message);
			foreach (ValidationMessageObserver observer in observers.ToList())
				observer.MessageAdded(message);
		}

		public bool Validate(Store store, ValidationCategories categories) => Validate(store.ElementDirectory.AllElements, categories);

		public bool Validate(Partition partition, ValidationCategories categories) => Validate(partition.ElementDirectory.AllElements, categories);

		/// <summary>Runs the matching validation methods of each element; true when none logged an error.</summary>
		public bool Validate(IEnumerable<ModelElement> elements, ValidationCategories categories)
		{
			int errorsBefore = ErrorMessages.Count();
			ValidationContext context = new ValidationContext(this);
			foreach (ModelElement element in elements.Distinct().ToList())
			{
				if (element.IsDeleted)
					continue;
				for (Type type = element.GetType(); type != null && type != typeof(object); type = type.BaseType)
				{
					ValidationStateAttribute state = (ValidationStateAttribute)type.GetCustomAttribute(typeof(ValidationStateAttribute), false);
					// A class marked ValidationState.Inherited counts as not enabled here, so
					// methods it declares are skipped even under an Enabled base class. In the
					// Modeling SDK, Inherited takes the base class's state, so those methods would
					// run.
					if (state == null || state.State != ValidationState.Enabled)
						continue;
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ValidationMethodAttribute attribute = (ValidationMethodAttribute)method.GetCustomAttribute(typeof(ValidationMethodAttribute), false);
						if (attribute != null && (attribute.Categories & categories) != 0)
							method.Invoke(element, new object[] { context });
					}
				}
			}
			return ErrorMessages.Count() == errorsBefore;
		}
	}
}
