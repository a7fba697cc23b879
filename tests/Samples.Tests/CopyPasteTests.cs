/*
 * Drives the copy-paste sample's main form with mouse drags on its DiagramView and with its button
 * handlers, then checks what ends up in the diagram and in exported files. Each test gets a
 * freshly shown form and its own temp .fxd path, and Dispose releases both. DrawAndSelect builds
 * the starting state for the copy, cut, export and import tests: two actors joined by a link, with
 * every item selected.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.VB.CopyPaste;
using Xunit;

namespace Samples.Tests
{
	public class CopyPasteTests : IDisposable
	{
		readonly MainForm form = new MainForm();
		readonly DiagramView view;
		readonly MindFusion.Diagramming.Diagram diagram;
		/// <summary>
		/// A GUID name gives each test instance its own export file. Dispose deletes it whether or
		/// not the test wrote it, because File.Delete does not throw for a missing file.
		/// </summary>
		readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".fxd");

		public CopyPasteTests()
		{
			form.Show();
			view = form.Controls.OfType<DiagramView>().Single();
			diagram = view.Diagram;
		}

		public void Dispose()
		{
			Ui.StopAnswering();
			form.Dispose();
			File.Delete(file);
		}

		void Drag(float x1, float y1, float x2, float y2)
		{
			// Document coordinates are converted to client pixels, so each drag hits the same
			// diagram spot whatever the view's zoom or scroll.
			Point a = view.DocToClient(new PointF(x1, y1)), b = view.DocToClient(new PointF(x2, y2));
			Ui.Drag(view, a.X, a.Y, b.X, b.Y);
		}

		/// <summary>Two actors and a link drawn with the mouse, all selected.</summary>
		void DrawAndSelect()
		{
			// The first two drags start on empty ground and draw nodes. The third starts at
			// (20,25), inside the first node's 10..30 by 10..40 box, and ends inside the second,
			// so it draws a link instead.
			Drag(10, 10, 30, 40);
			Drag(60, 10, 80, 40);
			Drag(20, 25, 70, 25);
			foreach (DiagramItem item in diagram.Items)
				item.Selected = true;
		}

		[Fact]
		public void DraggingDrawsActorsAndLinks()
		{
			DrawAndSelect();
			Assert.Equal(2, diagram.Nodes.Count);
			Assert.All(diagram.Nodes, n => Assert.Same(Shape.FromId("Actor"), ((ShapeNode)n).Shape));
			Assert.IsType<MindFusion.Drawing.LinearGradientBrush>(diagram.Nodes[0].Brush);
			DiagramLink link = diagram.Links.Single();
			Assert.Same(diagram.Nodes[1], link.Destination);
			Assert.Equal(3, link.SegmentCount);
		}

		[Fact]
		public void CopyThenPasteTwiceAddsGreenCopiesTenApart()
		{
			DrawAndSelect();
			Ui.Handler(form, "btnCopy_Click");
			Ui.Handler(form, "btnPaste_Click");
			Ui.Handler(form, "btnPaste_Click");
			Assert.Equal(6, diagram.Nodes.Count);
			Assert.Equal(3, diagram.Links.Count);
			// The first copy (nodes 2 and 3) sits 10 to the right of the original. The second copy
			// (nodes 4 and 5) sits 20 lower, so each paste adds another offset.
			Assert.Equal(10, diagram.Nodes[2].Bounds.X - diagram.Nodes[0].Bounds.X, 3);
			Assert.Equal(20, diagram.Nodes[4].Bounds.Y - diagram.Nodes[0].Bounds.Y, 3);
			Assert.All(diagram.Nodes.Skip(2), n => Assert.Equal(Color.ForestGreen, n.Pen.Color));
			// The originals keep a null pen; only the pasted nodes get the green one.
			Assert.Null(diagram.Nodes[0].Pen);
			Assert.Same(diagram.Nodes[5], diagram.Links[2].Destination);
		}

		[Fact]
		public void CutRemovesTheSelectionAndPasteBringsItBackInPlace()
		{
			DrawAndSelect();
			RectangleF first = diagram.Nodes[0].Bounds;
			Ui.Handler(form, "btnCut_Click");
			Assert.Empty(diagram.Items);
			Ui.Handler(form, "btnPaste_Click");
			// Unlike copy and paste, cut and paste puts the nodes back at their exact original
			// bounds.
			Assert.Equal(first, diagram.Nodes[0].Bounds);
			Assert.Single(diagram.Links);
		}

		[Fact]
		public void ExportNeedsASelectionThenWritesItToAFile()
		{
			string message = null;
			// With nothing selected, export only shows a message, which is captured here, and
			// writes no file.
			Ui.Answer(Ui.Read(m => message = m));
			Ui.Handler(form, "btnExport_Click");
			Assert.Contains("Select items to export", message);
			Assert.False(File.Exists(file));

			DrawAndSelect();
			Ui.Answer(Ui.Type(file, "Save"));
			Ui.Handler(form, "btnExport_Click");
			var saved = new MindFusion.Diagramming.Diagram();
			saved.LoadFromFile(file);
			// The exported nodes are shifted 10 to the right of the drawn ones.
			Assert.Equal(10, saved.Nodes[0].Bounds.X - diagram.Nodes[0].Bounds.X, 3);
			Assert.Single(saved.Links);
		}

		[Fact]
		public void ImportAddsTheFileItemsShiftedAndSelected()
		{
			DrawAndSelect();
			Ui.Answer(Ui.Type(file, "Save"));
			Ui.Handler(form, "btnExport_Click");
			Ui.Answer(Ui.Type(file, "Open"));
			Ui.Handler(form, "btnImport_Click");
			// Import appends the file's two nodes after the originals. Node 3 is 20 to the right
			// of node 1: 10 comes from the export and 10 more from the import.
			Assert.Equal(4, diagram.Nodes.Count);
			Assert.Equal(20, diagram.Nodes[3].Bounds.X - diagram.Nodes[1].Bounds.X, 3);
			// Only three of the six items are selected, and the imported link is one of them.
			Assert.Equal(3, diagram.Selection.Items.Count);
			Assert.True(diagram.Links[1].Selected);
		}

		[Fact]
		public void ImportingAFileThatIsNoDiagramShowsWhy()
		{
			// Plain text in place of a diagram makes loading fail. The message shown is expected
			// to quote the bad content, and nothing is added to the diagram.
			File.WriteAllText(file, "not a diagram");
			string message = null;
			Ui.Answer(Ui.Type(file, "Open"), Ui.Read(m => message = m));
			Ui.Handler(form, "btnImport_Click");
			Assert.Contains("not a diagram", message);
			Assert.Empty(diagram.Items);
		}
	}
}
