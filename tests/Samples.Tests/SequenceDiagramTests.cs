/*
 * Feeds the sequence diagram sample's view drops, drags, clicks and key presses through protected
 * Control methods and Ui's mouse helpers. Drop builds the same drag data a shape list drag
 * carries, so tests can place objects and message bars at chosen diagram points. The tests then
 * check slotting, snapping, lifelines and the arrows between bars.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.SequenceDiagram;
using Xunit;

namespace Samples.Tests
{
	public class SequenceDiagramTests : IDisposable
	{
		readonly MainForm form = new MainForm();
		readonly DiagramView view;
		readonly ShapeListBox list;
		readonly MindFusion.Diagramming.Diagram diagram;

		public SequenceDiagramTests()
		{
			form.Show();
			view = form.Controls.OfType<DiagramView>().Single();
			list = form.Controls.OfType<ShapeListBox>().Single();
			diagram = view.Diagram;
		}

		public void Dispose()
		{
			form.Dispose();
		}

		/// <summary>Drops the list's shape of that name on the view at a point of the diagram.</summary>
		ShapeNode Drop(string name, float x, float y)
		{
			Shape shape = list.Shapes.Single(s => s.DisplayName == name);
			Point p = view.PointToScreen(view.DocToClient(new PointF(x, y)));
			// The drop position is given in screen coordinates, converted from the diagram point
			// through the view's client space.
			var e = new DragEventArgs(new DataObject(typeof(Shape).FullName, shape), 0, p.X, p.Y, DragDropEffects.Copy, DragDropEffects.Copy);
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { e });
			// A drop opens a text editor on the new node; ending it here keeps later gestures off
			// that editor.
			view.EndEdit(true);
			return (ShapeNode)diagram.Nodes.Last();
		}

		void DragNode(ShapeNode node, float dx, float dy)
		{
			// Presses at the node's center and releases at center plus dx, dy, both converted to
			// client pixels.
			Point a = view.DocToClient(new PointF(node.Bounds.X + node.Bounds.Width / 2, node.Bounds.Y + node.Bounds.Height / 2));
			Point b = view.DocToClient(new PointF(node.Bounds.X + node.Bounds.Width / 2 + dx, node.Bounds.Y + node.Bounds.Height / 2 + dy));
			Ui.Drag(view, a.X, a.Y, b.X, b.Y);
		}

		ShapeNode[] Bars()
		{
			// Message bars are told apart from objects by their shape id.
			return diagram.Nodes.Cast<ShapeNode>().Where(n => n.Shape.Id == "SequenceMessage").ToArray();
		}

		[Fact]
		public void StartsWithTwoObjectsAndTheObjectAndMessageShapes()
		{
			Assert.Equal(new[] { "Object", "Message" }, list.Shapes.Select(s => s.DisplayName));
			// The two starting objects sit in slots at X 10 and 54, 44 apart, and accept no links.
			Assert.Equal(new[] { 10f, 54f }, diagram.Nodes.Select(n => n.Bounds.X));
			Assert.All(diagram.Nodes, n => Assert.False(n.AllowIncomingLinks || n.AllowOutgoingLinks));
		}

		[Fact]
		public void DroppingAnObjectPlacesItInTheNextSlotAndOpensItsEditor()
		{
			ShapeNode added = Drop("Object", 120, 60);
			// The drop point does not set the position: the third slot is 54 + 44 = 98 on the top
			// row, 24 by 24, with no resize handles.
			Assert.Equal(new RectangleF(98, 10, 24, 24), added.Bounds);
			Assert.Equal(AdjustmentHandles.None, added.EnabledHandles);

			Shape shape = list.Shapes[0];
			Point p = view.PointToScreen(view.DocToClient(new PointF(150, 60)));
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view,
				new object[] { new DragEventArgs(new DataObject(typeof(Shape).FullName, shape), 0, p.X, p.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
			// This drop skips EndEdit, so exactly one in-place editor stays open.
			Assert.Single(view.Controls.OfType<TextBox>());
		}

		[Fact]
		public void AMessageDroppedNearALifelineSnapsOntoItAndMovesOnlyUpAndDown()
		{
			ShapeNode bar = Drop("Message", 60, 50);
			// The bar dropped at 60, 50 is 12 wide, so its center 66 lies on the second object's
			// lifeline at 54 + 24 / 2.
			Assert.Equal(new SizeF(12, 24), bar.Bounds.Size);
			Assert.Equal(60, bar.Bounds.X);
			Assert.InRange(bar.Bounds.Y, 49.5f, 50.5f);
			// The sideways part of the drag is discarded; only the vertical move applies.
			DragNode(bar, 15, 20);
			Assert.Equal(60, bar.Bounds.X);
			Assert.True(bar.Bounds.Y > 60);
		}

		[Fact]
		public void NodesDrawnWithTheMouseMoveWithoutHandles()
		{
			Point a = view.DocToClient(new PointF(120, 80)), b = view.DocToClient(new PointF(140, 100));
			Ui.Drag(view, a.X, a.Y, b.X, b.Y);
			view.EndEdit(true);
			ShapeNode drawn = (ShapeNode)diagram.Nodes.Last();
			Assert.Equal(HandlesStyle.InvisibleMove, drawn.HandlesStyle);
			// Drawing a new node leaves both objects in their slots.
			Assert.Equal(new[] { 10f, 54f }, diagram.Nodes.Take(2).Select(n => n.Bounds.X));
		}

		[Fact]
		public void LifelinesRunDownFromEachObject()
		{
			using (var image = (Bitmap)diagram.CreateImage())
			{
				// Diagram units scale to image pixels by 96 / 25.4: the first object's center at
				// 10 + 12 = 22 maps to column 83, and y 35, just below its bottom at 34, maps to
				// row 132.
				int x = (int)(22 * 96 / 25.4f);
				// Below the first object, inside the image.
				var below = Enumerable.Range((int)(35 * 96 / 25.4f), 10);
				Assert.Contains(below, y => image.GetPixel(x, y).GetBrightness() < 0.3f);
				// Twenty pixels to the right stays light, so the dark pixels belong to the
				// lifeline.
				Assert.DoesNotContain(below, y => image.GetPixel(x + 20, y).GetBrightness() < 0.3f);
			}
		}

		[Fact]
		public void ADeletedObjectGivesUpItsSlot()
		{
			// The second object's center, at 54 + 12 and 10 + 12.
			Point second = view.DocToClient(new PointF(66, 22));
			Ui.Click(view, second.X, second.Y);
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new KeyEventArgs(Keys.Delete) });
			Assert.Single(diagram.Nodes);
			// The freed second slot is the next one filled.
			Assert.Equal(54, Drop("Object", 120, 60).Bounds.X);
		}

		[Fact]
		public void LinkedBarsGetAStraightArrowUntilOneMovesAway()
		{
			ShapeNode first = Drop("Message", 10, 50), second = Drop("Message", 54, 60);
			diagram.Selection.Clear();
			// Moves the first bar across by the gap between the bars and down 10, which links it
			// to the second bar.
			DragNode(first, second.Bounds.X - first.Bounds.X, 10);
			DiagramLink link = diagram.Links.Single();
			Assert.Equal(2, link.ControlPoints.Count);
			Assert.Equal(link.ControlPoints[0].Y, link.ControlPoints[1].Y);
			// While the bars stay level, the link is one horizontal segment.
			Assert.InRange(link.ControlPoints[0].Y, 66.5f, 67.5f);

			second.Selected = true;
			DragNode(second, 0, 60);
			// With the second bar 60 lower, the first segment stays level and the second one runs
			// vertically.
			Assert.Equal(4, link.ControlPoints.Count);
			Assert.Equal(link.ControlPoints[0].Y, link.ControlPoints[1].Y);
			Assert.Equal(link.ControlPoints[1].X, link.ControlPoints[2].X);
		}
	}
}
