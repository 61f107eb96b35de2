/*
 * Stands in for Visual Studio so package tests can run without it. A service container offers an
 * ErrorList and a MonitorSelectionService, and the package is sited in that container when the
 * host is built. Open goes through the package's single editor factory and records the new
 * document and view as current in the selection service, which is where View and the package's
 * commands find them. Invoke looks up a menu command through the package's own menu service and
 * checks that the command is available before running it.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Xunit;

namespace RalvoLin.TagParseLanguage.Tests
{
	/// <summary>A host that plays Visual Studio for the package: services, the package sited in them, documents opened through its editor factory.</summary>
	public abstract class PackageHost : IDisposable
	{
		private protected readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tpl-" + Guid.NewGuid().ToString("N"))).FullName;
		/// <summary>
		/// Valid only after Open has set a current view; the cast throws if that view is of another
		/// type.
		/// </summary>
		private protected TagParseLanguageDocView View => (TagParseLanguageDocView)selection.CurrentDocumentView;

		private readonly ServiceContainer host = new ServiceContainer();
		private protected readonly ErrorList errorList = new ErrorList();
		private protected readonly MonitorSelectionService selection = new MonitorSelectionService();
		private protected readonly TagParseLanguagePackage package = new TagParseLanguagePackage();

		private protected PackageHost()
		{
			// The services go in before SetSite, so they are already in the container whenever the
			// package asks for them.
			host.AddService(typeof(ErrorList), errorList);
			host.AddService(typeof(IMonitorSelectionService), selection);
			package.SetSite(host);
		}

		public void Dispose() => Directory.Delete(folder, true);

		/// <summary>Saves the Tyre model, with its second decoder left out of the ParseMaster when asked, and opens it.</summary>
		private protected TagParseLanguageDocData OpenTyre(bool secondDecoderUnused = false)
		{
			string file = Path.Combine(folder, "tyre.tpl2");
			using (Store store = SerializationTests.NewStore())
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				TagParse root = SerializationTests.NewTyreModel(store);
				if (secondDecoderUnused)
					root.ParseMaster.Decoders.Remove(root.Decoders[1]);
				TagParseLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), root, file);
			}
			return Open(file);
		}

		private protected TagParseLanguageDocData Open(string file)
		{
			object view, data;
			string caption;
			package.EditorFactories.Single().CreateEditorInstance(file, null, VSConstants.VSITEMID_NIL, out view, out data, out caption);
			// Making the new document and view current lets View and the package's commands work
			// on this document; each Open replaces the previous one.
			selection.CurrentDocument = data;
			selection.CurrentDocumentView = view;
			return (TagParseLanguageDocData)data;
		}

		private protected void Invoke(CommandID id)
		{
			MenuCommand command = ((IMenuCommandService)package.GetService(typeof(IMenuCommandService))).FindCommand(id);
			// A zero OleStatus means the command is not available at all, so both checks fail the
			// test before Invoke instead of letting a disabled command run.
			Assert.NotEqual(0, command.OleStatus);
			Assert.True(command.Enabled);
			command.Invoke();
		}
	}
}
