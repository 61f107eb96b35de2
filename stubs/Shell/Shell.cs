// Stand-in for the Visual Studio shell (Microsoft.VisualStudio, .Shell, .Shell.Interop): a package is a
// service container that a host sites and that registers editor factories; the registration
// attributes are plain. Nothing is shown: the host reads what these types hold.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio
{
	/// <summary>
	/// The constructor keeps nothing, and none of the Provide attributes below keeps its
	/// constructor arguments either, whereas the Visual Studio SDK's registration attributes keep
	/// them so that package registration can write them to the registry.
	/// </summary>
	public static class VSConstants
	{
		public const int S_OK = 0;
		public const uint VSITEMID_NIL = 0xFFFFFFFF;
	}

	public static class ErrorHandler
	{
		public static int ThrowOnFailure(int hr)
		{
			if (hr < 0)
				Marshal.ThrowExceptionForHR(hr);
			return hr;
		}
	}
}

namespace Microsoft.VisualStudio.Shell.Interop
{
	public enum __VSEDITORTRUSTLEVEL { ETL_NeverTrusted, ETL_AlwaysTrusted }

	public interface IVsHierarchy
	{
	}

	public interface IVsRunningDocumentTable
	{
		int NotifyOnAfterSave(uint docCookie);
	}

	/// <summary>Opens a file: makes its document data, loads it, and makes the view that shows it.</summary>
	public interface IVsEditorFactory
	{
		int CreateEditorInstance(string fileName, IVsHierarchy hierarchy, uint itemId, out object docView, out object docData, out string editorCaption);
	}
}

namespace Microsoft.VisualStudio.Shell
{
	using Microsoft.VisualStudio.Shell.Interop;

	/// <summary>A package: a service container, sited by its host, that registers what it provides when initialized.</summary>
	public abstract class Package : IServiceProvider
	{
		private readonly ServiceContainer services;
		private readonly List<IVsEditorFactory> editorFactories = new List<IVsEditorFactory>();

		protected Package()
		{
			services = new ServiceContainer();
		}

		public IServiceProvider Site { get; private set; }
		public IList<IVsEditorFactory> EditorFactories => editorFactories;

		/// <summary>The host hands the package its services and starts it.</summary>
		public void SetSite(IServiceProvider site)
		{
			Site = site;
			Initialize();
		}

		protected virtual void Initialize()
		{
			services.AddService(typeof(Package), this);
			services.AddService(GetType(), this);
			services.AddService(typeof(IMenuCommandService), new MenuCommandService(this));
		}

		/// <summary>
		/// This stub only adds the factory to the list that EditorFactories exposes, while the
		/// Visual Studio SDK's Package registers it with the shell's editor registration service.
		/// </summary>
		protected void RegisterEditorFactory(IVsEditorFactory factory) => editorFactories.Add(factory);

		public object GetService(Type serviceType) => services.GetService(serviceType) ?? Site?.GetService(serviceType);
	}

	public enum RegistrationMethod { Default, CodeBase, Assembly }
	public enum ToolWindowOrientation { None, Top, Left, Right, Bottom }
	public enum VsDockStyle { None, MDI, Float, Linked, Tabbed, AlwaysFloat }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DefaultRegistryRootAttribute : Attribute
	{
		public DefaultRegistryRootAttribute(string root)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PackageRegistrationAttribute : Attribute
	{
		public RegistrationMethod RegisterUsing { get; set; }
		public bool UseManagedResourcesOnly { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ProvideEditorExtensionAttribute : Attribute
	{
		public ProvideEditorExtensionAttribute(Type factoryType, string extension, int priority)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ProvideEditorFactoryAttribute : Attribute
	{
		public ProvideEditorFactoryAttribute(Type factoryType, short nameResourceId)
		{
		}

		public __VSEDITORTRUSTLEVEL TrustLevel { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ProvideLoadKeyAttribute : Attribute
	{
		public ProvideLoadKeyAttribute(string minimumEdition, string productVersion, string productName, string companyName, short resourceId)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ProvideMenuResourceAttribute : Attribute
	{
		public ProvideMenuResourceAttribute(string resourceId, int version)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ProvideToolboxItemsAttribute : Attribute
	{
		public ProvideToolboxItemsAttribute(int version)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ProvideToolWindowAttribute : Attribute
	{
		public ProvideToolWindowAttribute(Type toolType)
		{
		}

		public bool MultiInstances { get; set; }
		public ToolWindowOrientation Orientation { get; set; }
		public VsDockStyle Style { get; set; }
		public string Window { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ProvideToolWindowVisibilityAttribute : Attribute
	{
		public ProvideToolWindowVisibilityAttribute(Type toolWindowType, string commandUIGuid)
		{
		}
	}
}
