/*
 * Tests the software designer sample in two classes. SWDesignerProjectTests drives the MDI main
 * form's project commands (new, add, save, close, open, rename, delete) and checks the project
 * tree, the child windows and the project's diagram list. SWDesignerDiagramTests drives a lone
 * DiagramForm's toolbar, keys and context menu on one diagram. The project tests create a uniquely
 * named project under MainForm.ProjectFolder and delete that folder in Dispose. The helpers take
 * the last MDI child or the last node, relying on the handler just run to have added it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner;
using Xunit;

namespace Samples.Tests
{
	public class SWDesignerProjectTests : IDisposable
	{
		readonly MainForm form = new MainForm();
		/// <summary>
		/// A GUID suffix gives each test its own project name and folder.
		/// </summary>
		readonly string title = "Test" + Guid.NewGuid().ToString("N");
		readonly TreeView tree;

		public SWDesignerProjectTests()
		{
			form.Show();
			tree = Ui.Field<TreeView>(form, "_tvProject");
		}

		public void Dispose()
		{
			Ui.Answer(Ui.Press("No"));
			// The form is closed before being disposed so that its closing prompt runs during
			// teardown.
			form.Close();
			Ui.StopAnswering();
			form.Dispose();
			// The folder is deleted only when present, because Directory.Delete throws for a
			// missing folder.
			if (Directory.Exists(MainForm.ProjectFolder + title))
				Directory.Delete(MainForm.ProjectFolder + title, true);
		}

		void NewProject()
		{
			Ui.Answer(Ui.Type(title, "Create"));
			Ui.Handler(form, "_menuNew_Click");
		}

		DiagramForm AddDiagram(string name)
		{
			Ui.Answer(Ui.Type(name, "Add"));
			Ui.Handler(form, "_menuNewDiagram_Click");
			// The new diagram's window is taken to be the last MDI child.
			return (DiagramForm)form.MdiChildren.Last();
		}

		static MindFusion.Diagramming.Diagram Drawing(DiagramForm window)
		{
			return window.Controls.OfType<DiagramView>().Single().Diagram;
		}

		[Fact]
		public void NewProjectAddsDiagramsWithUniqueIdsAndOpensTheirWindows()
		{
			NewProject();
			DiagramForm main = AddDiagram("Main");
			// A second diagram also named Main keeps its display name but gets Id Main0, so ids
			// stay unique while names may repeat.
			DiagramForm second = AddDiagram("Main");
			Assert.Equal(new[] { "Main", "Main" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Equal("Main0", second.Diagram.Id);
			// The window title shows the diagram's name in brackets after the fixed prefix.
			Assert.Equal("Class diagram - [Main]", main.Text);
		}

		[Fact]
		public void SavedProjectReopensWithEveryDiagramAsDrawn()
		{
			NewProject();
			DiagramForm first = AddDiagram("Classes");
			Ui.Handler(first, "_btnNewClass_Click");
			Ui.Handler(first, "_btnNewIface_Click");
			var d = Drawing(first);
			// The link is created in code from the class (node 0) to the interface (node 1).
			d.Factory.CreateDiagramLink(d.Nodes[0], d.Nodes[1]);
			DiagramForm second = AddDiagram("Notes");
			Ui.Handler(second, "_btnNotation_Click");
			// Closing clears both the MDI windows and the tree's diagram entries, so the checks
			// after Open see only reloaded content.
			Ui.Handler(form, "_menuSave_Click");
			Ui.Handler(form, "_menuClose_Click");
			Assert.Empty(form.MdiChildren);
			Assert.Empty(tree.Nodes[0].Nodes);

			// The project file is Project.cdp inside the project's own folder.
			Ui.Answer(Ui.Type(MainForm.ProjectFolder + title + Path.DirectorySeparatorChar + "Project.cdp", "Open"));
			Ui.Handler(form, "_menuOpen_Click");
			Assert.Equal(new[] { "Classes", "Notes" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
			// Double-clicking the selected tree node opens that diagram's window.
			tree.SelectedNode = tree.Nodes[0].Nodes[0];
			Ui.Handler(form, "_tvProject_DoubleClick");
			var reopened = Drawing((DiagramForm)form.MdiChildren.Single());
			// After reopening, the tables keep their captions, the interface keeps its italic
			// font, and the link keeps its destination.
			Assert.Equal(new[] { "Class", "Interface" }, reopened.Nodes.Cast<TableNode>().Select(t => t.Caption));
			Assert.Equal(System.Drawing.FontStyle.Italic, FontStyleOf(reopened.Nodes[1]));
			Assert.Same(reopened.Nodes[1], reopened.Links.Single().Destination);
		}

		[Fact]
		public void CancelInTheSavePromptKeepsTheProjectOnExitAndNew()
		{
			NewProject();
			Ui.Handler(AddDiagram("Main"), "_btnNewClass_Click");
			// Cancel in the save prompt on closing keeps the form open and visible.
			Ui.Answer(Ui.Press("Cancel"));
			form.Close();
			Assert.True(form.Visible);
			// New is given a name but then cancelled at the save prompt, leaving the window, the
			// tree entry and the project's single diagram in place.
			Ui.Answer(Ui.Type("Other", "Create"), Ui.Press("Cancel"));
			Ui.Handler(form, "_menuNew_Click");
			Assert.Single(form.MdiChildren);
			Assert.Equal("Main", tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
			Assert.Single(Ui.Field<Project>(form, "_project").Diagrams);
		}

		[Fact]
		public void RenameWithTheWindowClosedThenDeleteADiagram()
		{
			NewProject();
			// Closing the window leaves the diagram listed and selected in the tree, so the rename
			// acts on it without an open window.
			AddDiagram("Main").Close();
			Ui.Answer(Ui.Type("Renamed", "Add"));
			Ui.Handler(form, "_cmenuRename_Click");
			Assert.Equal("Renamed", tree.SelectedNode.Text);
			Ui.Answer(Ui.Press("Yes"));
			Ui.Handler(form, "_menuDelete_Click");
			Assert.Empty(tree.Nodes[0].Nodes);
			Assert.Empty(Ui.Field<Project>(form, "_project").Diagrams);
			// Save still succeeds on a project with no diagrams left.
			Assert.True(Ui.Field<Project>(form, "_project").Save());
		}

		[Fact]
		public void ADiagramWithAnEmptyNameKeepsItsDrawing()
		{
			// Saving into a temp folder outside the project folder tests the record on its own,
			// with no form involved.
			string folder = Path.Combine(Path.GetTempPath(), title) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(folder);
			// The fully qualified name selects the sample's own Diagram record rather than the
			// library's class of the same name; its Name is empty here.
			var record = new MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner.Diagram("", "empty") { Data = "DATA" };
			record.Save(folder);
			var loaded = new MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner.Diagram("x", "empty");
			loaded.Load(folder);
			Directory.Delete(folder, true);
			Assert.Equal("", loaded.Name);
			Assert.Equal("DATA", loaded.Data);
		}

		static System.Drawing.FontStyle FontStyleOf(DiagramNode node)
		{
			// Class tables are regular, interfaces italic and enums bold, so the font style tells
			// the kind.
			return ((TableNode)node).Style.FontStyle;
		}
	}
}

namespace Samples.Tests
{
	/// <summary>
	/// Runs a DiagramForm on its own, given a fresh sample Diagram record named Main before it is
	/// shown.
	/// </summary>
	public class SWDesignerDiagramTests : IDisposable
	{
		readonly DiagramForm form = new DiagramForm();
		readonly DiagramView view;
		readonly MindFusion.Diagramming.Diagram diagram;

		public SWDesignerDiagramTests()
		{
			form.Diagram = new MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner.Diagram("Main", "Main");
			form.Show();
			view = form.Controls.OfType<DiagramView>().Single();
			diagram = view.Diagram;
		}

		public void Dispose()
		{
			form.Dispose();
		}

		TableNode NewClass(float x, float y)
		{
			Ui.Handler(form, "_btnNewClass_Click");
			TableNode table = (TableNode)diagram.Nodes.Last();
			// Each new class is moved to the given spot at its own size, so links can be drawn
			// between known places.
			table.Bounds = new System.Drawing.RectangleF(x, y, table.Bounds.Width, table.Bounds.Height);
			return table;
		}

		System.Drawing.Point At(DiagramNode node)
		{
			System.Drawing.Rectangle r = view.DocToClient(node.Bounds);
			// Returns the node's centre in client pixels; a drag from one centre to another draws
			// a link.
			return new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		void DrawLink(DiagramNode from, DiagramNode to)
		{
			System.Drawing.Point a = At(from), b = At(to);
			Ui.Drag(view, a.X, a.Y, b.X, b.Y);
		}

		[Fact]
		public void ButtonsAddClassInterfaceEnumAndNote()
		{
			foreach (string button in new[] { "_btnNewClass_Click", "_btnNewIface_Click", "_btnNewEnum_Click", "_btnNotation_Click" })
				Ui.Handler(form, button);
			// Captions and font styles tell the three kinds apart. Interfaces take links in at the
			// top and out at the bottom, and enums have no anchor pattern.
			TableNode[] tables = diagram.Nodes.OfType<TableNode>().ToArray();
			Assert.Equal(new[] { "Class", "Interface", "Enum" }, tables.Select(t => t.Caption));
			Assert.Equal(new[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Italic, System.Drawing.FontStyle.Bold },
				tables.Select(t => t.Style.FontStyle).ToArray());
			Assert.Same(AnchorPattern.TopInBottomOut, tables[1].AnchorPattern);
			Assert.Null(tables[2].AnchorPattern);
			// Only the move handle is enabled, so tables cannot be resized by hand.
			Assert.All(tables, t => Assert.Equal(AdjustmentHandles.Move, t.EnabledHandles));
			ShapeNode note = diagram.Nodes.OfType<ShapeNode>().Single();
			// A note starts with the text <note>, aligned to the top.
			Assert.Equal("<note>", note.Text);
			Assert.Equal(System.Drawing.StringAlignment.Near, note.TextFormat.LineAlignment);
		}

		[Fact]
		public void DeleteButtonAndDelKeyRemoveTheSelectedItems()
		{
			TableNode a = NewClass(10, 10), b = NewClass(60, 60);
			DrawLink(a, b);
			// Adding both tables to Selection.Items selects them; the delete also removes the link
			// between them.
			diagram.Selection.Items.Add(a);
			diagram.Selection.Items.Add(b);
			Ui.Handler(form, "_btnDelete_Click");
			Assert.Empty(diagram.Items);

			TableNode c = NewClass(10, 10);
			// The click selects c. Delete then reaches the view through its protected OnKeyDown,
			// invoked by reflection.
			Ui.Click(view, At(c).X, At(c).Y);
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(view, new object[] { new KeyEventArgs(Keys.Delete) });
			Assert.Empty(diagram.Items);
		}

		[Fact]
		public void LinksDrawnBetweenClassesTakeTheChosenKindOnce()
		{
			TableNode a = NewClass(10, 10), b = NewClass(60, 60);
			Ui.Handler(form, "_btnCompose_Click");
			// A second link between the same pair and a link from a to itself are both refused,
			// leaving one link.
			DrawLink(a, b);
			DrawLink(a, b);
			DrawLink(a, a);
			DiagramLink link = diagram.Links.Single();
			// Compose draws rhombus-headed cascading links that start out horizontally.
			Assert.Same(ArrowHeads.Rhombus, link.HeadShape);
			Assert.Equal(LinkShape.Cascading, link.Shape);
			Assert.Equal(MindFusion.Diagramming.Orientation.Horizontal, link.CascadeOrientation);

			// Note links are straight, with one segment and no arrowhead.
			Ui.Handler(form, "_btnLinkNotation_Click");
			DrawLink(b, a);
			Assert.Same(ArrowHeads.None, diagram.Links.Last().HeadShape);
			Assert.Equal(1, diagram.Links.Last().SegmentCount);
			Ui.Handler(form, "_btnDerive_Click");
			// Derive changes the diagram's defaults for later links to a reversed triangle head
			// and a vertical cascade.
			Assert.Same(ArrowHeads.RevTriangle, diagram.LinkHeadShape);
			Assert.Equal(MindFusion.Diagramming.Orientation.Vertical, diagram.LinkCascadeOrientation);
		}

		[Fact]
		public void ALinkedNoteFollowsItsClassUntilTheLinkIsDeleted()
		{
			TableNode table = NewClass(10, 10);
			Ui.Handler(form, "_btnNotation_Click");
			ShapeNode note = (ShapeNode)diagram.Nodes.Last();
			note.Bounds = new System.Drawing.RectangleF(70, 70, 25, 15);
			// Once linked, the note moves with the class: shifting the table 10 units moves the
			// note from 70 to 80.
			DrawLink(note, table);
			table.Bounds = new System.Drawing.RectangleF(20, 10, table.Bounds.Width, table.Bounds.Height);
			Assert.Equal(80, note.Bounds.X);

			// After the link is removed, moving the table another 10 units leaves the note at 80.
			diagram.Items.Remove(diagram.Links.Single());
			table.Bounds = new System.Drawing.RectangleF(30, 10, table.Bounds.Width, table.Bounds.Height);
			Assert.Equal(80, note.Bounds.X);
		}

		[Fact]
		public void DoubleClickEditsTheCaptionInPlace()
		{
			TableNode table = NewClass(10, 10);
			// The table's edit rectangle is its caption, so the double-click lands there.
			System.Drawing.Rectangle caption = view.DocToClient(table.GetEditRect(null, System.Drawing.PointF.Empty));
			Ui.DoubleClick(view, caption.X + caption.Width / 2, caption.Y + caption.Height / 2);
			TextBox editor = view.Controls.OfType<TextBox>().Single();
			editor.Text = "Customer";
			// Enter, sent through the protected OnKeyDown, commits the text and removes the
			// editor.
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(editor, new object[] { new KeyEventArgs(Keys.Enter) });
			Assert.Equal("Customer", table.Caption);
			Assert.Empty(view.Controls.OfType<TextBox>());
		}

		[Fact]
		public void RowMenuInsertsMovesAndDeletesMembers()
		{
			TableNode table = NewClass(10, 10);
			float height = table.Bounds.Height;
			Ui.CloseWhenShown(Ui.Field<ContextMenu>(form, "_cmenu"), view);
			// A point 5 units right of and 1 unit below the table's top-left corner lies on the
			// caption.
			System.Drawing.Point caption = view.DocToClient(new System.Drawing.PointF(table.Bounds.X + 5, table.Bounds.Y + 1));
			Ui.RightClick(view, caption.X, caption.Y);
			// Two inserts add rows 0 and 1, so the table grows by twice the row height.
			Ui.Handler(form, "_menuInsert_Click");
			Ui.Handler(form, "_menuInsert_Click");
			table[0, 1].Text = "second";
			Assert.Equal(height + 2 * table.RowHeight, table.Bounds.Height, 3);

			// A point 1.5 row heights below the caption's bottom lies in the middle of row 1.
			System.Drawing.Point row1 = view.DocToClient(new System.Drawing.PointF(table.Bounds.X + 5,
				table.GetEditRect(null, System.Drawing.PointF.Empty).Bottom + table.RowHeight * 1.5f));
			Ui.RightClick(view, row1.X, row1.Y);
			// Up swaps rows 0 and 1, so second moves to the top. Delete then removes the other
			// row, leaving second as the only row.
			Ui.Handler(form, "_menuUp_Click");
			Assert.Equal("second", table[0, 0].Text);
			Ui.Handler(form, "_menuDelete_Click");
			Assert.Equal(1, table.RowCount);
			Assert.Equal("second", table[0, 0].Text);
		}

		[Fact]
		public void ZoomListSetsTheViewZoom()
		{
			// Index 2 in the zoom list is 50 percent.
			Ui.Field<ComboBox>(form, "_cbZoom").SelectedIndex = 2;
			Assert.Equal(50, view.ZoomFactor);
		}
	}
}
