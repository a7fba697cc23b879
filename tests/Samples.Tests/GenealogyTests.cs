/*
 * Tests the genealogy sample, which keeps people and the saved tree in a SQLite file beside the
 * test binaries, through its main view and its side pane of relatives. The database is deleted
 * before and after each test, and pooled connections are cleared first. Start builds and shows a
 * form and reads both views from its private fields by name; one test calls it a second time to
 * reload. Query reads the database directly, so tests can check what the program stored.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.VB.Genealogy;
using Xunit;

namespace Samples.Tests
{
	public class GenealogyTests : IDisposable
	{
		/// <summary>
		/// Every test uses this one fixed path; the constructor deletes the file so each test
		/// starts with no database.
		/// </summary>
		static readonly string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Genealogy.db");
		MainForm form;
		DiagramView view, localView;
		MindFusion.Diagramming.Diagram diagram, localDiagram;

		public GenealogyTests()
		{
			// The delete happens before Start, so the form begins with an empty tree rather than
			// one saved by an earlier test.
			File.Delete(database);
			Start();
		}

		void Start()
		{
			form = new MainForm();
			form.Show();
			view = Ui.Field<DiagramView>(form, "<view>k__BackingField");
			localView = Ui.Field<DiagramView>(form, "<localView>k__BackingField");
			diagram = view.Diagram;
			localDiagram = localView.Diagram;
		}

		public void Dispose()
		{
			Ui.StopAnswering();
			form.Dispose();
			// Pooled connections can keep the file open, which would make the delete fail.
			SqliteConnection.ClearAllPools();
			File.Delete(database);
		}

		/// <summary>
		/// Opens a new connection for each query and returns the first column of the first row.
		/// </summary>
		static object Query(string sql)
		{
			using (var connection = new SqliteConnection("Data Source=" + database))
			{
				connection.Open();
				using (var command = new SqliteCommand(sql, connection))
					return command.ExecuteScalar();
			}
		}

		ShapeNode DrawPerson(DiagramView on, float x, float y)
		{
			// Converts a 20 by 15 document rectangle to pixels and drags along its diagonal to
			// draw one person.
			Rectangle r = on.DocToClient(new RectangleF(x, y, 20, 15));
			Ui.Drag(on, r.Left, r.Top, r.Right, r.Bottom);
			return (ShapeNode)on.Diagram.Nodes.Last();
		}

		void DrawRelation(DiagramView on, DiagramNode from, DiagramNode to, bool parentToChild)
		{
			Ui.Answer(f =>
			{
				// In the relation dialog that the drag opens, radio button 0 chooses
				// parent-to-child and button 1 the other direction.
				f.Controls.OfType<RadioButton>().ElementAt(parentToChild ? 0 : 1).Checked = true;
				Ui.Press("OK")(f);
			});
			// A drag from a selected node moves it, so the user first clicks elsewhere.
			on.Diagram.Selection.Clear();
			// Both ends of the drag sit 5 pixels inside each node's top-left corner, so they land
			// on the nodes and not on their edges.
			Point a = on.DocToClient(from.Bounds).Location, b = on.DocToClient(to.Bounds).Location;
			Ui.Drag(on, a.X + 5, a.Y + 5, b.X + 5, b.Y + 5);
		}

		void PointAt(ShapeNode node)
		{
			Ui.CloseWhenShown(Ui.Field<ContextMenu>(form, "<cmBox>k__BackingField"), form);
			Point p = view.DocToClient(node.Bounds).Location;
			// The right-click sets the form's pointed person, which the MenuItem1 and MenuItem2
			// handlers act on.
			Ui.RightClick(view, p.X + 5, p.Y + 5);
		}

		[Fact]
		public void DrawingAPersonStoresItAndTagsTheNodeWithItsId()
		{
			ShapeNode node = DrawPerson(view, 10, 10);
			Person person = (Person)node.Tag;
			// A positive Id shows the person row was inserted before the node was tagged with it.
			Assert.True(person.Id > 0);
			Assert.Equal("New person", node.Text);
			Assert.Equal(person.Name, Query("select Name from Person where ID = " + person.Id));
		}

		[Fact]
		public void ClosingSavesTheTreeAndStartingLoadsItWithPhotos()
		{
			ShapeNode ada = DrawPerson(view, 10, 10);
			ShapeNode child = DrawPerson(view, 10, 50);
			DrawRelation(view, ada, child, true);
			PointAt(ada);
			// Fills the person dialog with the name Ada, an 8 by 8 photo and the last radio
			// button, which reloads as MaleOrFemale false.
			Ui.Answer(f =>
			{
				f.Controls.OfType<TextBox>().First().Text = "Ada";
				f.Controls.OfType<PictureBox>().First().Image = new Bitmap(8, 8);
				f.Controls.OfType<RadioButton>().Last().Checked = true;
				Ui.Press("OK")(f);
			});
			Ui.Handler(form, "MenuItem1_Click");
			// Closing the form writes the tree into the FlowChart table as a single row.
			form.Close();
			Assert.Equal(1L, Query("select count(*) from FlowChart"));
			// The stored diagram text holds no image, so the 8 by 8 photo seen after reloading
			// must come from elsewhere in the database.
			Assert.DoesNotContain("<Image>", (string)Query("select FlowChart from FlowChart"));

			form.Dispose();
			// A new form over the same database shows what a restart of the program loads.
			Start();
			ShapeNode loaded = (ShapeNode)diagram.Nodes.First();
			Assert.Equal("Ada", ((Person)loaded.Tag).Name);
			Assert.False(((Person)loaded.Tag).MaleOrFemale);
			Assert.Equal(new Size(8, 8), loaded.Image.Size);
			Assert.Same(diagram.Nodes[1], diagram.Links.Single().Destination);
		}

		[Fact]
		public void RelationsTakeTheDirectionChosenInTheDialog()
		{
			ShapeNode parent = DrawPerson(view, 10, 10), child = DrawPerson(view, 10, 50);
			// Drawn from child to parent with the second option chosen, the relation gets no
			// arrowhead and a dark goldenrod pen.
			DrawRelation(view, child, parent, false);
			DiagramLink link = diagram.Links.Single();
			Assert.Same(ArrowHeads.None, link.HeadShape);
			Assert.Equal(Color.DarkGoldenrod, link.Pen.Color);
		}

		[Fact]
		public void NothingCanBeDeleted()
		{
			ShapeNode a = DrawPerson(view, 10, 10), b = DrawPerson(view, 10, 50);
			DrawRelation(view, a, b, true);
			foreach (DiagramItem item in diagram.Items)
				item.Selected = true;
			// OnKeyDown is protected, so reflection sends Delete straight to the view; all three
			// items must remain.
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(view, new object[] { new KeyEventArgs(Keys.Delete) });
			Assert.Equal(3, diagram.Items.Count);
		}

		[Fact]
		public void ShowRelativesCopiesTheNodeAndItsRelativesAndMovingAnOriginalClearsThem()
		{
			ShapeNode a = DrawPerson(view, 10, 10), b = DrawPerson(view, 10, 50), c = DrawPerson(view, 50, 50);
			DrawRelation(view, a, b, true);
			DrawRelation(view, c, a, true);
			PointAt(a);
			// The right-click must record node a as the pointed box before MenuItem2 copies its
			// relatives.
			Assert.Same(a, Ui.Field<ShapeNode>(form, "pointedBox"));
			Ui.Handler(form, "MenuItem2_Click");
			// The side pane shows a, its child b and its parent c with both links. The copies
			// share their Person tags with the originals.
			Assert.Equal(3, localDiagram.Nodes.Count);
			Assert.Equal(2, localDiagram.Links.Count);
			Assert.Same(a.Tag, localDiagram.Links[1].Destination.Tag);

			Point p = view.DocToClient(b.Bounds).Location;
			// Clicking b first selects it, so the drag that follows moves it instead of drawing a
			// relation. Any move in the main view clears the side pane.
			Ui.Click(view, p.X + 5, p.Y + 5);
			Ui.Drag(view, p.X + 5, p.Y + 5, p.X + 40, p.Y + 40);
			Assert.Empty(localDiagram.Items);
		}

		[Fact]
		public void DrawingInTheSidePaneAddsToTheTree()
		{
			ShapeNode drawn = DrawPerson(localView, 10, 10);
			// A person drawn in the side pane also appears in the main tree, carrying the same
			// Person tag.
			ShapeNode original = (ShapeNode)diagram.Nodes.Single();
			Assert.Same(original.Tag, drawn.Tag);
			Assert.Single(localDiagram.Nodes);

			ShapeNode other = DrawPerson(localView, 10, 50);
			DrawRelation(localView, drawn, other, true);
			// A relation drawn between copies is created in the main diagram, starting from the
			// original node.
			Assert.Same(original, diagram.Links.Single().Origin);

			Point p = localView.DocToClient(drawn.Bounds).Location;
			Ui.Click(localView, p.X + 5, p.Y + 5);
			Ui.Drag(localView, p.X + 5, p.Y + 5, p.X + 45, p.Y + 5);
			// Moving the copy moves the original to the same bounds.
			Assert.Equal(drawn.Bounds, original.Bounds);
		}
	}
}
