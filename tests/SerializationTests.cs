/*
 * Checks that .tpl2 models written and read through TagParseLanguageSerializationHelper keep their
 * properties and links. It also checks how loading reacts to bad input: a reference to an unknown
 * element, an unreadable property value, cut-off XML and a load outside a transaction. NewStore
 * and NewTyreModel are shared with the other test classes, which build their models on them.
 * Hand-written files go through Write into the per-test folder and are read by Load inside a
 * committed transaction, as LoadModel requires.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalvoLin.TagParseLanguage.Tests
{
	/// <summary>Reading and writing .tpl2 files through TagParseLanguageSerializationHelper.</summary>
	public class SerializationTests : IDisposable
	{
		private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tpl-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose() => Directory.Delete(folder, true);

		internal static Store NewStore()
		{
			Store store = new Store(null);
			// The core design surface model is loaded alongside the language's own, so the same
			// store can hold diagrams and shapes as well as model elements.
			store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel), typeof(TagParseLanguageDomainModel));
			return store;
		}

		/// <summary>A TagParse whose ParseMaster "Tyre" (MessageLength 9) uses a Long4Byte and a Boolean decoder.</summary>
		internal static TagParse NewTyreModel(Store store)
		{
			TagParse root = new TagParse(store);
			root.ParseMaster = new ParseMaster(store) { TagName = "Tyre", MessageLength = 9 };
			// pressure starts at 0 with length 8 and ends at 8; flat starts there with length 1
			// and ends at 9, which equals MessageLength, so the decoders leave no gap.
			foreach (var (name, start, length, method, type) in new[] { ("pressure", 0, 8, ValidDecodeMethods.Long4Byte, "long"), ("flat", 8, 1, ValidDecodeMethods.Boolean, "bool") })
			{
				Decoder decoder = new Decoder(store) { DecoderName = name, StartPoint = start, Length = length, DecodeMethod = method, Type = type };
				root.Decoders.Add(decoder);
				// Each decoder is both owned by the root and linked to the ParseMaster; these are
				// separate collections, so both adds are needed.
				root.ParseMaster.Decoders.Add(decoder);
			}
			return root;
		}

		private TagParse Load(Store store, string file, SerializationResult result)
		{
			using (Transaction t = store.TransactionManager.BeginTransaction("load"))
			{
				// LoadModel can return null, as BrokenXmlFailsAndGivesNoRoot shows, so callers
				// must not assume a root.
				TagParse root = TagParseLanguageSerializationHelper.Instance.LoadModel(result, store, file, null, null);
				t.Commit();
				return root;
			}
		}

		private string Write(string text)
		{
			// Every call writes the same file name, overwriting any earlier text in this test's
			// folder.
			string file = Path.Combine(folder, "model.tpl2");
			File.WriteAllText(file, text);
			return file;
		}

		[Fact]
		public void SavedModelLoadsIntoNewStoreWithSamePropertiesAndLinks()
		{
			string file = Path.Combine(folder, "tyre.tpl2");
			using (Store store = NewStore())
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				SerializationResult saved = new SerializationResult();
				TagParseLanguageSerializationHelper.Instance.SaveModel(saved, NewTyreModel(store), file);
				Assert.False(saved.Failed);
			}

			SerializationResult result = new SerializationResult();
			TagParse root = Load(NewStore(), file, result);

			Assert.False(result.Failed, string.Join("\n", result));
			Assert.Equal("Tyre", root.ParseMaster.TagName);
			Assert.Equal(9, root.ParseMaster.MessageLength);
			Assert.Equal(new[] { "pressure", "flat" }, root.Decoders.Select(d => d.DecoderName));
			Assert.Equal(new[] { "pressure", "flat" }, root.ParseMaster.Decoders.Select(d => d.DecoderName));
			Decoder flat = root.Decoders[1];
			Assert.Equal((8, 1, ValidDecodeMethods.Boolean, "bool"), (flat.StartPoint, flat.Length, flat.DecodeMethod, flat.Type));
			// The ParseMaster link reads back in both directions: the decoder's own ParseMaster is
			// the same element.
			Assert.Same(root.ParseMaster, flat.ParseMaster);
		}

		[Fact]
		public void ReferenceToMissingDecoderFailsWithUnresolvedMonikerError()
		{
			string file = Write("<tagParse dslVersion=\"1.0.0.0\" Id=\"9a1f5e52-4c1e-4a53-9d7a-3f5d44e1a001\"><parseMaster><parseMaster Id=\"9a1f5e52-4c1e-4a53-9d7a-3f5d44e1a002\"><decoders><decoderMoniker Id=\"9a1f5e52-4c1e-4a53-9d7a-3f5d44e1a0ff\" /></decoders></parseMaster></parseMaster></tagParse>");
			SerializationResult result = new SerializationResult();

			Load(NewStore(), file, result);

			Assert.True(result.Failed);
			SerializationMessage error = Assert.Single(result, m => m.Kind == SerializationMessageKind.Error);
			Assert.Contains("9a1f5e52-4c1e-4a53-9d7a-3f5d44e1a0ff", error.Message);
			Assert.Equal((file, 1), (error.Location, error.Line));
		}

		[Fact]
		public void UnreadablePropertyValueIsIgnoredWithWarning()
		{
			string file = Write("<tagParse dslVersion=\"1.0.0.0\"><parseMaster><parseMaster Id=\"9a1f5e52-4c1e-4a53-9d7a-3f5d44e1a002\" tagName=\"Tyre\" messageLength=\"nine\" /></parseMaster></tagParse>");
			SerializationResult result = new SerializationResult();

			TagParse root = Load(NewStore(), file, result);

			Assert.False(result.Failed);
			Assert.Contains(result, m => m.Kind == SerializationMessageKind.Warning && m.Message.Contains("'nine' of messageLength"));
			// The unreadable "nine" is skipped, so MessageLength holds 25 rather than a value from
			// the file, while tagName still loads.
			Assert.Equal(("Tyre", 25), (root.ParseMaster.TagName, root.ParseMaster.MessageLength));
		}

		[Fact]
		public void BrokenXmlFailsAndGivesNoRoot()
		{
			string file = Write("<tagParse dslVersion=\"1.0.0.0\"><parseMaster>");
			SerializationResult result = new SerializationResult();

			// The elements are never closed, so the load fails and returns no root.
			Assert.Null(Load(NewStore(), file, result));
			Assert.True(result.Failed);
		}

		[Fact]
		public void LoadOutsideTransactionThrowsMissingTransaction()
		{
			string file = Write("<tagParse />");
			// LoadModel is called here without a transaction and must throw with the
			// MissingTransaction resource text.
			InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => TagParseLanguageSerializationHelper.Instance.LoadModel(new SerializationResult(), NewStore(), file, null, null));
			Assert.Equal(TagParseLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"), e.Message);
		}
	}
}
