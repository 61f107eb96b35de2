/*
 * Runs the model's validation rules on models that were saved and read back, so each check sees
 * what a load produces. LoadModel builds a TagParse with an optional ParseMaster of MessageLength
 * 9 and the given decoders, each either linked to the ParseMaster or not. It writes that model to
 * the per-test folder and loads it into a new store. Validate then runs the Open, Save and Menu
 * categories and returns their messages. The tests cover DSL0001 messages for missing links, the
 * TP001 and TP002 gap checks and an ambiguous-moniker failure when one file is read twice into one
 * store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;
using Xunit;

namespace RalvoLin.TagParseLanguage.Tests
{
	/// <summary>The model's validation methods, run on loaded models.</summary>
	public class ValidationTests : IDisposable
	{
		private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tpl-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose() => Directory.Delete(folder, true);

		/// <summary>Writes a model whose ParseMaster (MessageLength 9) uses the given decoders, and loads it.</summary>
		private Store LoadModel(bool withParseMaster, params (string name, int start, int length, bool used)[] decoders)
		{
			string file = Path.Combine(folder, "model.tpl2");
			using (Store store = SerializationTests.NewStore())
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				TagParse root = new TagParse(store);
				if (withParseMaster)
					root.ParseMaster = new ParseMaster(store) { MessageLength = 9 };
				foreach (var d in decoders)
				{
					// Decoders get no decode method or type, so only name, start and length matter
					// to these checks.
					Decoder decoder = new Decoder(store) { DecoderName = d.name, StartPoint = d.start, Length = d.length };
					root.Decoders.Add(decoder);
					// A decoder marked used is added to the ParseMaster's decoders, so it needs
					// withParseMaster set to true.
					if (d.used)
						root.ParseMaster.Decoders.Add(decoder);
				}
				TagParseLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), root, file);
			}
			// The returned store holds only the loaded copy; the build store is disposed.
			Store loaded = SerializationTests.NewStore();
			using (Transaction t = loaded.TransactionManager.BeginTransaction("load"))
			{
				TagParseLanguageSerializationHelper.Instance.LoadModel(new SerializationResult(), loaded, file, null, null);
				t.Commit();
			}
			return loaded;
		}

		private static List<ValidationMessage> Validate(Store store)
		{
			ValidationController controller = new ValidationController();
			// The categories are combined with a bitwise OR, so rules in any of the three run.
			controller.Validate(store, ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu);
			return controller.ValidationMessages.ToList();
		}

		[Fact]
		public void MissingLinksGiveDsl0001ErrorsOnTagParseAndWarningsOnParseMasterAndDecoder()
		{
			List<ValidationMessage> empty = Validate(LoadModel(false));
			// With no ParseMaster and no decoders, the TagParse must get two DSL0001 errors.
			Assert.Equal(2, empty.Count(m => m.Code == "DSL0001" && m.Type == ViolationType.Error && m.ReferencedModelElements.Single() is TagParse));

			List<ValidationMessage> unlinked = Validate(LoadModel(true, ("spare", 0, 9, false))).Where(m => m.Code == "DSL0001").ToList();
			Assert.All(unlinked, m => Assert.Equal(ViolationType.Warning, m.Type));
			// Sorting on Name != "ParseMaster" puts the ParseMaster message first, because false
			// orders before true.
			Assert.Equal(new[] { typeof(ParseMaster), typeof(Decoder) }, unlinked.Select(m => m.ReferencedModelElements.Single().GetType()).OrderBy(t => t.Name != "ParseMaster"));
		}

		[Fact]
		public void CheckForGapReportsGapsBetweenDecodersAndAtTheEnd()
		{
			// a ends at 0 + 4 = 4 and b starts at 5, so the gap between them gives TP001, which
			// names b and a's end point 4.
			ValidationMessage between = Assert.Single(Validate(LoadModel(true, ("a", 0, 4, true), ("b", 5, 4, true))), m => m.Code.StartsWith("TP"));
			Assert.Equal("TP001", between.Code);
			Assert.Contains("b", between.Description);
			Assert.Contains("a's end point(4)", between.Description);

			// Here b starts at 4 and ends at 8, one short of MessageLength 9, so the gap at the
			// end gives TP002; with length 5, b ends at 9 and nothing is reported.
			Assert.Equal("TP002", Assert.Single(Validate(LoadModel(true, ("a", 0, 4, true), ("b", 4, 4, true))), m => m.Code.StartsWith("TP")).Code);
			Assert.DoesNotContain(Validate(LoadModel(true, ("a", 0, 4, true), ("b", 4, 5, true))), m => m.Code.StartsWith("TP"));
		}

		[Fact]
		public void SameModelReadTwiceIntoOneStoreFailsLoadWithAmbiguousMoniker()
		{
			Store store = LoadModel(true, ("a", 0, 9, true));
			SerializationResult result = new SerializationResult();
			using (Transaction t = store.TransactionManager.BeginTransaction("load again"))
			{
				// The file is read again into a new partition of the store that already holds its
				// elements, so monikers in it can match elements from both loads.
				TagParseLanguageSerializationHelper.Instance.LoadModel(result, new Partition(store), Path.Combine(folder, "model.tpl2"), null, new ValidationController());
				t.Commit();
			}

			Assert.True(result.Failed);
			SerializationMessage[] errors = result.Where(m => m.Kind == SerializationMessageKind.Error).ToArray();
			Assert.Equal(2, errors.Length);
			Assert.All(errors, e => Assert.Contains("is ambiguous", e.Message));
			// Two errors are expected, and one of them must end by naming decoder a twice.
			Assert.Contains(errors, e => e.Message.EndsWith("both a and a answer to it."));
		}
	}
}
