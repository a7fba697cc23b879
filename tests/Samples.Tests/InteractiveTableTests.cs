/*
 * Checks the interactive table sample, where a drag draws a one-column table and clicking a cell
 * shows the form's single combo box over that cell. Each test shows a fresh form whose diagram
 * starts with a locked caption note. DrawTable draws at (20,60), clear of where the note test
 * draws, and ClickCell aims at the centre of a cell's edit rectangle.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.InteractiveTable;
using Xunit;

namespace Samples.Tests
{
	public class InteractiveTableTests : System.IDisposable
	{
		readonly MainForm form = new MainForm();
		readonly DiagramView view;
		readonly ComboBox combo;

		public InteractiveTableTests()
		{
			form.Show();
			view = form.Controls.OfType<DiagramView>().Single();
			combo = form.Controls.OfType<ComboBox>().Single();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		TableNode DrawTable()
		{
			Rectangle r = view.DocToClient(new RectangleF(20, 60, 40, 40));
			Ui.Drag(view, r.Left, r.Top, r.Right, r.Bottom);
			return view.Diagram.Nodes.OfType<TableNode>().Single();
		}

		void ClickCell(TableNode table, int column, int row)
		{
			// GetEditRect gives the cell's rectangle in document units, which is converted to
			// pixels for the click.
			Rectangle r = view.DocToClient(table[column, row].GetEditRect(null, PointF.Empty));
			Ui.Click(view, r.Left + r.Width / 2, r.Top + r.Height / 2);
		}

		[Fact]
		public void StartsWithTheLockedCaptionNote()
		{
			ShapeNode note = (ShapeNode)view.Diagram.Nodes.Single();
			Assert.StartsWith("This sample shows how to use a combo box", note.Text);
			Assert.True(note.Locked && note.Transparent);
		}

		[Fact]
		public void DrawingOnTheNoteMakesAOneColumnTableSpanningItsWidth()
		{
			// The drag starts over the locked note and still draws a table.
			Rectangle r = view.DocToClient(new RectangleF(10, 10, 40, 40));
			Ui.Drag(view, r.Left, r.Top, r.Right, r.Bottom);
			TableNode table = view.Diagram.Nodes.OfType<TableNode>().Single();
			Assert.Single(table.Columns);
			Assert.Equal(MindFusion.Diagramming.ColumnStyle.AutoWidth, table.Columns[0].ColumnStyle);
			// AutoWidth makes the single cell exactly as wide as the table.
			Assert.Equal(table.Bounds.Width, table[0, 0].GetEditRect(null, PointF.Empty).Width, 3);
		}

		[Fact]
		public void ASelectedTableGrowsByItsCornerHandle()
		{
			TableNode table = DrawTable();
			// A newly drawn table is already selected, so its corner handle can be dragged at
			// once.
			Assert.True(table.Selected);
			// (60,100) is the bottom-right corner of the 40 by 40 table drawn from (20,60).
			// Dragging it 20 units both ways gives 60 by 60.
			Point corner = view.DocToClient(new PointF(60, 100)), to = view.DocToClient(new PointF(80, 120));
			Ui.Drag(view, corner.X, corner.Y, to.X, to.Y);
			RectangleF bounds = view.Diagram.Nodes.OfType<TableNode>().Single().Bounds;
			Assert.Equal(60, bounds.Width, 0);
			Assert.Equal(60, bounds.Height, 0);
		}

		[Fact]
		public void ClickingACellShowsTheComboOverItWithTheCellValue()
		{
			TableNode table = DrawTable();
			table[0, 1].Text = "Whale";
			ClickCell(table, 0, 1);
			Assert.True(combo.Visible);
			Assert.Equal(view.DocToClient(table[0, 1].GetEditRect(null, PointF.Empty)).Location, combo.Location);
			Assert.Equal("Whale", combo.SelectedItem);

			table[0, 2].Text = "Zebra";
			ClickCell(table, 0, 2);
			// For Zebra, the combo's selected item is the empty string rather than the cell's
			// text.
			Assert.Equal("", combo.SelectedItem);
		}

		[Fact]
		public void ChoosingAValueWritesItIntoTheCellWhenTheEditEnds()
		{
			TableNode table = DrawTable();
			ClickCell(table, 0, 0);
			combo.SelectedItem = "Eagle";
			// A click elsewhere on the diagram ends the edit.
			Rectangle empty = view.DocToClient(new RectangleF(150, 120, 1, 1));
			Ui.Click(view, empty.X, empty.Y);
			// Only the edited cell receives the choice; the combo hides and the row below stays
			// empty.
			Assert.Equal("Eagle", table[0, 0].Text);
			Assert.False(combo.Visible);
			Assert.Equal("", table[0, 1].Text);
		}
	}
}
