/*
 * Drives the diagram designer that PackageHost opens, mostly on the tyre model from OpenTyre. The
 * helpers drop toolbox prototypes by item id, drag the connect tool between shape centres, and
 * commit store changes in one transaction. Shapes lists each top-level shape by type and element
 * name, so that a diagram can be compared before saving and after reopening. The tests cover
 * drops, copy and paste, deletion, refusal of a second ParseMaster and of bad connections, and a
 * connector that follows its link when the link's decoder changes.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;

namespace RalvoLin.TagParseLanguage.Tests
{
	/// <summary>Building a model on the diagram: toolbox drops, the connect tool, cut, delete, copy.</summary>
	public class DesignerTests : PackageHost
	{
		private DiagramView DiagramView => View.CurrentDiagramView;
		private TagParse Root => (TagParse)View.DocData.RootElement;

		/// <summary>
		/// Single throws unless exactly one toolbox item has the id; the result says whether the
		/// view accepted the drop.
		/// </summary>
		private bool Drop(string toolId) => DiagramView.Drop(package.ToolboxItems.Single(i => i.Id == toolId).Prototype);

		private static PointD Center(ModelElement element)
		{
			// Single throws unless the element has exactly one node shape; for bounds at (10, 20)
			// sized 40 by 30, the centre is (30, 35).
			RectangleD bounds = PresentationViewsSubject.GetPresentation(element).OfType<NodeShape>().Single().AbsoluteBounds;
			return new PointD(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
		}

		private bool Connect(ModelElement source, ModelElement target, out Cursor cursor, out string refusal)
		{
			// The connect tool is selected first, so the drag that follows makes a link rather
			// than moving a shape.
			DiagramView.SelectToolboxItem(package.ToolboxItems.Single(i => i.Id == "ParseManagerToDecoderToolToolboxItem"));
			return DiagramView.DragConnect(Center(source), Center(target), out cursor, out refusal);
		}

		private void InTransaction(System.Action change)
		{
			using (Transaction t = Root.Store.TransactionManager.BeginTransaction("change"))
			{
				change();
				// Without Commit, disposing the transaction would roll the change back.
				t.Commit();
			}
		}

		/// <summary>
		/// A connector is named by its link's second linked element, so two connectors to the same
		/// decoder read alike.
		/// </summary>
		private string[] Shapes(Diagram diagram) => diagram.NestedChildShapes.Select(s => s.GetType().Name + ":" + SerializationUtilities.GetElementName(s.ModelElement is ElementLink ? ((ElementLink)s.ModelElement).LinkedElements[1] : s.ModelElement)).ToArray();

		[Fact]
		public void DroppedDecodersAreConnectedCopiedCutAndDeletedOnTheDiagramAndSavedTheSame()
		{
			OpenTyre();
			Assert.True(Drop("DecoderToolToolboxItem"));
			Assert.True(Drop("DecoderToolToolboxItem"));
			Decoder[] added = Root.Decoders.Skip(2).ToArray();
			InTransaction(() => { added[0].DecoderName = "spare1"; added[1].DecoderName = "spare2"; });
			Assert.All(added, d => Assert.True(Connect(Root.ParseMaster, d, out Cursor cursor, out string refusal), refusal));
			// Two connectors come with the tyre model and two come from the drags above.
			Assert.Equal(4, View.Diagram.NestedChildShapes.OfType<DecoderConnector>().Count());

			ElementGroup whole = new ElementGroup(Root.Partition);
			whole.AddGraph(Root, true);
			Assert.Equal(6, whole.CreatePrototype().ProtoElements.Count);
			ElementGroup copy = new ElementGroup(Root.Partition);
			copy.AddGraph(added[0], true);
			Assert.True(DiagramView.Drop(copy.CreatePrototype()));
			Decoder pasted = Root.Decoders.Last();
			// The pasted copy keeps its name but not its link to the ParseMaster.
			Assert.Equal(("spare1", null), (pasted.DecoderName, pasted.ParseMaster));
			InTransaction(() => { ElementOperations.MergeDisconnect(Root, added[1]); added[1].Delete(); });
			InTransaction(() => Root.Decoders.First(d => d.DecoderName == "flat").Delete());
			InTransaction(() => Root.ParseMaster.Delete());

			Assert.Equal(new[] { "pressure", "spare1", "spare1" }, Root.Decoders.Select(d => d.DecoderName));
			// With the ParseMaster deleted, no connector remains on the diagram.
			Assert.Equal(new[] { "DecoderShape:pressure", "DecoderShape:spare1", "DecoderShape:spare1" }, Shapes(View.Diagram));
			string[] before = Shapes(View.Diagram);
			View.DocData.SaveDocument(null);
			Open(View.DocData.FileName);
			Assert.Equal(before, Shapes(View.Diagram));
		}

		[Fact]
		public void SecondParseMasterIsRefused()
		{
			OpenTyre();

			Assert.False(Drop("ParseMasterToolToolboxItem"));
			Assert.Single(Root.Store.ElementDirectory.FindElements<ParseMaster>());
		}

		[Fact]
		public void ConnectToolRefusesConnectedDecoderAndDecoderToDecoder()
		{
			OpenTyre();
			Decoder pressure = Root.Decoders[0], flat = Root.Decoders[1];

			Assert.False(Connect(Root.ParseMaster, flat, out Cursor overParseMaster, out string alreadyConnected));
			Assert.False(Connect(pressure, flat, out Cursor overDecoder, out string decoderToDecoder));

			Assert.NotEmpty(alreadyConnected);
			// The refusal at an already connected decoder is explained in text, while dragging
			// onto another decoder shows the No cursor.
			Assert.NotEqual(Cursors.No, overParseMaster);
			Assert.Equal(Cursors.No, overDecoder);
			Assert.Equal(2, View.Diagram.NestedChildShapes.OfType<DecoderConnector>().Count());
		}

		[Fact]
		public void ConnectorFollowsLinkWhoseDecoderChanges()
		{
			OpenTyre(secondDecoderUnused: true);
			ParseMasterReferencesDecoders link = ParseMasterReferencesDecoders.GetLinkToParseMaster(Root.Decoders[0]);
			Decoder flat = Root.Decoders[1];

			// Retargeting the existing link, rather than making a new one, is what the connector
			// must follow.
			InTransaction(() => link.Decoder = flat);

			DecoderConnector connector = View.Diagram.NestedChildShapes.OfType<DecoderConnector>().Single();
			Assert.Same(flat, connector.ToShape.ModelElement);
		}
	}
}
