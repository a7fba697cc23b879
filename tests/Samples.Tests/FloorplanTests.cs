/*
 * Exercises the floorplan designer's main form through its toolstrip buttons, mouse gestures on
 * its DiagramView, and its menu handlers. Each test shows a fresh form and owns a unique temp
 * folder for saved plans and images, which Dispose deletes recursively. Tool clicks a toolstrip
 * button by its text, so tests pick a tool before dragging or clicking. At and Drag convert
 * document coordinates to client pixels first. DrawWall relies on the new wall being the last node
 * added.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FloorplanDesigner;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using Xunit;

namespace Samples.Tests
{
	public class FloorplanTests : IDisposable
	{
		readonly FormMain form = new FormMain();
		readonly DiagramView view;
		readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public FloorplanTests()
		{
			form.Show();
			view = form.Controls.OfType<DiagramView>().Single();
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Ui.StopAnswering();
			form.Dispose();
			Directory.Delete(folder, true);
		}

		void Tool(string text)
		{
			ToolStrip strip = form.Controls.OfType<ToolStrip>().Single();
			// Single throws when no button, or more than one, has the text, so a renamed button
			// fails the test here rather than later.
			strip.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
		}

		Point At(float x, float y)
		{
			return view.DocToClient(new PointF(x, y));
		}

		void Drag(float x1, float y1, float x2, float y2)
		{
			Point a = At(x1, y1), b = At(x2, y2);
			Ui.Drag(view, a.X, a.Y, b.X, b.Y);
		}

		NodeWallInternal DrawWall(float x1, float y1, float x2, float y2)
		{
			Tool("Inner wall");
			Drag(x1, y1, x2, y2);
			// The cast assumes that the inner-wall drag appended a NodeWallInternal as the last
			// node.
			return (NodeWallInternal)form.Diagram.Nodes.Last();
		}

		[Fact]
		public void AClickWithTheDeskToolDrawsADeskCentredThere()
		{
			Tool("Desk");
			Point p = At(100, 100);
			Ui.Click(view, p.X, p.Y);
			DiagramNode desk = Assert.IsType<NodeDesk>(form.Diagram.Nodes.Single());
			// A desk is 40 by 55 and is centred horizontally on the click: a left edge of 80 plus
			// half the width, 20, gives 100. The range allows half a unit for pixel rounding.
			Assert.Equal(new SizeF(40, 55), desk.Bounds.Size);
			Assert.InRange(desk.Bounds.X + 20, 99.5f, 100.5f);

			Tool("Select");
			// A click on empty ground with the Select tool must not add another node.
			Ui.Click(view, At(300, 300).X, At(300, 300).Y);
			Assert.Single(form.Diagram.Nodes);
		}

		[Fact]
		public void WallsFollowTheLongerSideOfTheDragAtTheStartLine()
		{
			// This drag is 100 wide and 20 tall, so the wall runs horizontally. Its centre line
			// stays on the start y of 50, with the 7-unit thickness split 3.5 on each side.
			NodeWallInternal horizontal = DrawWall(50, 50, 150, 70);
			Assert.False(horizontal.IsVertical);
			Assert.InRange(horizontal.Bounds.Y + 3.5f, 49.5f, 50.5f);
			// This drag is 10 wide and 100 tall, so the wall is vertical and centred on the start
			// x of 200.
			NodeWallInternal vertical = DrawWall(200, 50, 190, 150);
			Assert.True(vertical.IsVertical);
			Assert.InRange(vertical.Bounds.X + 3.5f, 199.5f, 200.5f);
		}

		[Fact]
		public void DraggingAWallsEndHandleLengthensIt()
		{
			NodeWallInternal wall = DrawWall(50, 50, 150, 50);
			float right = wall.Bounds.Right;
			Point end = At(right, wall.Bounds.Y + 3.5f);
			// OnMouseMove is protected, so reflection raises a hover over the wall's right end.
			// The view must show the east-west resize cursor before the drag starts.
			typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, end.X, end.Y, 0) });
			Assert.Equal(Cursors.SizeWE, view.Cursor);
			Ui.Drag(view, end.X, end.Y, end.X + 100, end.Y);
			// Lengthening moves only the right edge; the thickness stays at 7, checked to one
			// decimal place.
			Assert.True(wall.Bounds.Right > right + 20);
			Assert.Equal(7, wall.Bounds.Height, 1);
		}

		[Fact]
		public void ASelectedDeskGrowsByItsCornerHandleAndMovesByItsMiddle()
		{
			Tool("Desk");
			Ui.Click(view, At(100, 100).X, At(100, 100).Y);
			DiagramNode desk = form.Diagram.Nodes.Single();
			Tool("Select");
			// This second click, made with Select, picks the desk so that its handles can be
			// dragged.
			Ui.Click(view, At(100, 100).X, At(100, 100).Y);
			RectangleF before = desk.Bounds;
			// Dragging the bottom-right corner 20 units both ways widens the desk by 20 and leaves
			// the top-left corner in place.
			Drag(before.Right, before.Bottom, before.Right + 20, before.Bottom + 20);
			Assert.Equal(before.Width + 20, desk.Bounds.Width, 0);
			Assert.Equal(before.Location, desk.Bounds.Location);
			// A drag starting at the desk's centre moves the desk 30 units to the right.
			Drag(100, 100, 130, 100);
			Assert.Equal(before.X + 30, desk.Bounds.X, 0);
		}

		[Fact]
		public void ATextBoxTakesTextTypedInPlace()
		{
			Tool("Text box");
			Ui.Click(view, At(100, 100).X, At(100, 100).Y);
			NodeTextBox box = (NodeTextBox)form.Diagram.Nodes.Single();
			Tool("Select");
			Ui.DoubleClick(view, At(100, 100).X, At(100, 100).Y);
			// The double-click opens an in-place TextBox inside the view, filled with the
			// placeholder text.
			TextBox editor = view.Controls.OfType<TextBox>().Single();
			Assert.Equal("Double-click to enter text", editor.Text);
			editor.Text = "Kitchen";
			// EndEdit(true) commits the editor's text into the node.
			view.EndEdit(true);
			Assert.Equal("Kitchen", box.GetTextToEdit());
		}

		[Fact]
		public void NewAsksForTheSettingsOfTheNewPlan()
		{
			FloorplanDiagram old = form.Diagram;
			// The lambda fills the dialog that New opens with meters and a 12 by 8 size, then
			// accepts it.
			Ui.Answer(f =>
			{
				Ui.Field<RadioButton>(f, "rbMeters").Checked = true;
				Ui.Field<TextBox>(f, "tbSizeX").Text = "12";
				Ui.Field<TextBox>(f, "tbSizeY").Text = "8";
				Ui.Press("OK")(f);
			});
			Ui.Handler(form, "New_Click");
			// New replaces the diagram object rather than clearing the old one.
			Assert.NotSame(old, form.Diagram);
			Assert.Equal(ERealWorldUnits.eMeters, form.Diagram.RealWorldUnits);
			Assert.Equal(12, form.Diagram.RealWorldSizeX);

			// Cancelling Settings must keep the size at 12 even though 99 was typed.
			Ui.Answer(f => { Ui.Field<TextBox>(f, "tbSizeX").Text = "99"; Ui.Press("Cancel")(f); });
			Ui.Handler(form, "Settings_Click");
			Assert.Equal(12, form.Diagram.RealWorldSizeX);
		}

		[Fact]
		public void TheBackgroundImageIsDrawnFaded()
		{
			string file = Path.Combine(folder, "plan.png");
			// The background is a 100-pixel PNG that is black all over, so any lightness in the
			// rendered pixel comes from fading.
			using (var image = new Bitmap(100, 100))
			{
				using (Graphics g = Graphics.FromImage(image))
					g.Clear(Color.Black);
				image.Save(file);
			}
			form.Diagram.BackgroundImageFile = file;
			using (var picture = (Bitmap)form.Diagram.CreateImage())
			{
				// Pixel (20,20) lies on the background image. With the stated blend, 255 times 0.7
				// gives about 178, inside 170..190.
				Color faded = picture.GetPixel(20, 20);
				// 30 % black over white.
				Assert.InRange(faded.R, 170, 190);
			}
		}

		[Fact]
		public void SavedPlansOpenAgainAsBinaryAndAsXml()
		{
			Tool("Desk");
			Ui.Click(view, At(60, 60).X, At(60, 60).Y);
			// This wall drag is 5 wide and 120 tall, so the wall is vertical, and the reload must
			// keep that.
			DrawWall(120, 40, 125, 160);
			Tool("Text box");
			Ui.Click(view, At(100, 200).X, At(100, 200).Y);
			// The same plan is saved and reopened under two names that differ only in extension,
			// and both must round-trip.
			foreach (string name in new[] { "plan.fpl", "plan.xml" })
			{
				string file = Path.Combine(folder, name);
				Ui.Answer(Ui.Type(file, "Save"));
				Ui.Handler(form, "Save_Click");
				// ClearAll empties the diagram, so the nodes seen after Open can only come from
				// the file.
				form.Diagram.ClearAll();
				Ui.Answer(Ui.Type(file, "Open"));
				Ui.Handler(form, "Open_Click");
				// Node order and types, the wall's orientation and the text box's placeholder must
				// all survive the round trip.
				Assert.Equal(new[] { typeof(NodeDesk), typeof(NodeWallInternal), typeof(NodeTextBox) }, form.Diagram.Nodes.Select(n => n.GetType()));
				Assert.True(((NodeWallInternal)form.Diagram.Nodes[1]).IsVertical);
				Assert.Equal("Double-click to enter text", ((NodeTextBox)form.Diagram.Nodes[2]).GetTextToEdit());
			}
		}

		[Fact]
		public void ZoomButtonsZoomInOutAndBack()
		{
			Tool("Zoom in");
			// Zoom in takes the view from 100 to 125. Zoom 100% resets it before Zoom out, which
			// gives 80.
			Assert.Equal(125, view.ZoomFactor);
			Tool("Zoom 100%");
			Tool("Zoom out");
			Assert.Equal(80, view.ZoomFactor);
		}
	}
}
