/*
 * Checks how the language's diagram is built, saved and read back next to a .tpl2 model through
 * TagParseLanguageSerializationHelper. Each test first writes the Tyre model from
 * SerializationTests into a per-test temporary folder. It then loads that model with
 * LoadWithDiagram into a fresh store and inspects the shapes on the resulting diagram. The tests
 * cover a diagram made when no diagram file exists yet, shape bounds and Ids kept through a save
 * and load, and a warning when the diagram file holds a shape whose model element is gone.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;

namespace RalvoLin.TagParseLanguage.Tests
{
	/// <summary>Diagrams made, saved and read back through TagParseLanguageSerializationHelper.</summary>
	public class DiagramTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own empty folder, and
		/// Dispose removes it with all its files.
		/// </summary>
		private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tpl-" + Guid.NewGuid().ToString("N"))).FullName;
		private string ModelFile => Path.Combine(folder, "tyre.tpl2");
		/// <summary>
		/// The diagram file sits beside the model under the model's name plus ".diagram", the
		/// pairing that the helper's load and save calls below are given.
		/// </summary>
		private string DiagramFile => ModelFile + ".diagram";

		public void Dispose() => Directory.Delete(folder, true);

		/// <summary>
		/// Writes only the model file, inside an open transaction on a throwaway store; no diagram
		/// file is written here.
		/// </summary>
		private void SaveTyreModel()
		{
			using (Store store = SerializationTests.NewStore())
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
				TagParseLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), SerializationTests.NewTyreModel(store), ModelFile);
		}

		private static TagParseLanguageDiagram LoadWithDiagram(Store store, string modelFile, string diagramFile, SerializationResult result)
		{
			// Diagram rules are switched on before loading so the store can make shapes and
			// connectors for model elements as the load adds them; the first test relies on this
			// because no diagram file exists there.
			TagParseLanguageDomainModel.EnableDiagramRules(store);
			using (Transaction t = store.TransactionManager.BeginTransaction("load"))
			{
				TagParseLanguageSerializationHelper.Instance.LoadModelAndDiagram(result, store, modelFile, diagramFile, null, null);
				t.Commit();
			}
			// SingleOrDefault returns null when the load produced no diagram and throws if it
			// produced more than one.
			return store.ElementDirectory.FindElements<TagParseLanguageDiagram>().SingleOrDefault();
		}

		[Fact]
		public void ModelWithoutDiagramFileGetsShapesAndConnectorsJoinedToTheirShapes()
		{
			SaveTyreModel();
			Store store = SerializationTests.NewStore();
			SerializationResult result = new SerializationResult();

			// DiagramFile was never written, so the diagram and its shapes come from the model
			// alone.
			TagParseLanguageDiagram diagram = LoadWithDiagram(store, ModelFile, DiagramFile, result);

			Assert.False(result.Failed, string.Join("\n", result));
			TagParse root = Assert.IsType<TagParse>(diagram.ModelElement);
			ShapeElement[] shapes = diagram.NestedChildShapes.ToArray();
			Assert.Same(root.ParseMaster, Assert.Single(shapes.OfType<ParseManagerShape>()).ModelElement);
			Assert.Equal(root.Decoders, shapes.OfType<DecoderShape>().Select(s => s.ModelElement));
			// The Tyre model links its ParseMaster to two decoders, so two connectors are
			// expected.
			Assert.Equal(2, shapes.OfType<DecoderConnector>().Count());
			foreach (DecoderConnector connector in shapes.OfType<DecoderConnector>())
			{
				ParseMasterReferencesDecoders link = Assert.IsType<ParseMasterReferencesDecoders>(connector.ModelElement);
				Assert.Same(link.ParseMaster, connector.FromShape.ModelElement);
				Assert.Same(link.Decoder, connector.ToShape.ModelElement);
			}
			// Pairs every node shape with every other one and keeps those whose absolute bounds
			// intersect; an empty result means the created layout put no two shapes on top of each
			// other.
			Assert.Empty(shapes.OfType<NodeShape>().SelectMany(a => shapes.OfType<NodeShape>().Where(b => a != b && a.AbsoluteBounds.IntersectsWith(b.AbsoluteBounds))));
		}

		[Fact]
		public void MovedShapeKeepsItsBoundsThroughSaveAndLoad()
		{
			SaveTyreModel();
			Store store = SerializationTests.NewStore();
			TagParseLanguageDiagram diagram = LoadWithDiagram(store, ModelFile, DiagramFile, new SerializationResult());
			DecoderShape moved = diagram.NestedChildShapes.OfType<DecoderShape>().First();
			SerializationResult saved = new SerializationResult();
			using (Transaction t = store.TransactionManager.BeginTransaction("move"))
			{
				// RectangleD takes x, y, width and height, so the shape moves to (4, 3.5) and
				// becomes 2 wide and 1 high.
				moved.AbsoluteBounds = new RectangleD(4, 3.5, 2, 1);
				t.Commit();
			}
			TagParseLanguageSerializationHelper.Instance.SaveModelAndDiagram(saved, (TagParse)diagram.ModelElement, ModelFile, diagram, DiagramFile);
			Assert.False(saved.Failed, string.Join("\n", saved));

			SerializationResult result = new SerializationResult();
			TagParseLanguageDiagram reloaded = LoadWithDiagram(SerializationTests.NewStore(), ModelFile, DiagramFile, result);

			Assert.False(result.Failed, string.Join("\n", result));
			Assert.Empty(result);
			// Shapes are compared in order by type, Id and bounds, so the reload must keep the
			// shape Ids as well as the moved bounds.
			Assert.Equal(diagram.NestedChildShapes.OfType<NodeShape>().Select(s => (s.GetType(), s.Id, s.AbsoluteBounds)), reloaded.NestedChildShapes.OfType<NodeShape>().Select(s => (s.GetType(), s.Id, s.AbsoluteBounds)));
			// Connectors are compared by the Ids of the shapes at their ends, which shows they
			// were joined again to the reloaded shapes.
			Assert.Equal(diagram.NestedChildShapes.OfType<DecoderConnector>().Select(c => (c.FromShape.Id, c.ToShape.Id)), reloaded.NestedChildShapes.OfType<DecoderConnector>().Select(c => (c.FromShape.Id, c.ToShape.Id)));
			DecoderShape movedAgain = reloaded.NestedChildShapes.OfType<DecoderShape>().Single(s => s.Id == moved.Id);
			Assert.Equal(((Decoder)moved.ModelElement).Id, movedAgain.ModelElement.Id);
			Assert.All(reloaded.NestedChildShapes.OfType<DecoderConnector>(), c => Assert.NotNull(c.ModelElement));
		}

		[Fact]
		public void ShapeOfElementMissingFromModelIsReportedOrphaned()
		{
			SaveTyreModel();
			LoadWithDiagram(SerializationTests.NewStore(), ModelFile, DiagramFile, new SerializationResult());
			Store store = SerializationTests.NewStore();
			TagParseLanguageDiagram diagram = LoadWithDiagram(store, ModelFile, DiagramFile, new SerializationResult());
			// The diagram file now holds shapes for both decoders.
			TagParseLanguageSerializationHelper.Instance.SaveDiagram(new SerializationResult(), diagram, DiagramFile);
			using (Store modelOnly = SerializationTests.NewStore())
			using (Transaction t = modelOnly.TransactionManager.BeginTransaction("delete"))
			{
				TagParse root = TagParseLanguageSerializationHelper.Instance.LoadModel(new SerializationResult(), modelOnly, ModelFile, null, null);
				// Deleting the second decoder from the model file leaves the diagram file with a
				// shape for an element the model no longer has.
				root.Decoders[1].Delete();
				TagParseLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), root, ModelFile);
			}

			SerializationResult result = new SerializationResult();
			TagParseLanguageDiagram reloaded = LoadWithDiagram(SerializationTests.NewStore(), ModelFile, DiagramFile, result);

			Assert.False(result.Failed, string.Join("\n", result));
			// The orphaned shape gives a warning rather than a failure, and its shape and
			// connector are left out of the reloaded diagram.
			Assert.Contains(result, m => m.Kind == SerializationMessageKind.Warning && m.Message.Contains("DecoderShape"));
			Assert.Single(reloaded.NestedChildShapes.OfType<DecoderShape>());
			Assert.Single(reloaded.NestedChildShapes.OfType<DecoderConnector>());
		}
	}
}
