/*
 * Runs the shape designer tool's main form against a temporary folder that also holds its settings
 * file. Its menu handlers, designer control and shape list are reached through Ui's reflection
 * helpers. Mouse gestures go to the designer in client pixels that InDesigner computes from shape
 * coordinates, and modal dialogs are answered ahead of time with Ui.Answer. Start may run again
 * within a test to show what a fresh form reads back from saved settings. Dispose stops pending
 * answers, restores the user's config variable and deletes the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Tools.ShapeDesigner;
using Xunit;
using Designer = MindFusion.Tools.ShapeDesignerCtrl.ShapeDesigner;

namespace Samples.Tests
{
	public class ShapeDesignerTests : IDisposable
	{
		/// <summary>
		/// Not readonly, because Start replaces the form and its controls when a test restarts the
		/// tool.
		/// </summary>
		MainForm form;
		Designer designer;
		ShapeListBox list;
		readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		/// <summary>
		/// The user's own value, put back in Dispose.
		/// </summary>
		readonly string userConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public ShapeDesignerTests()
		{
			// The settings file is kept in the test's folder, apart from the user's.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
			// The folder holds the config directory and the files tests save, and Dispose deletes
			// it with all of them.
			Directory.CreateDirectory(folder);
			Start();
		}

		void Start()
		{
			form = new MainForm();
			form.Show();
			designer = Ui.Field<Designer>(form, "shapeDesigner1");
			list = Ui.Field<ShapeListBox>(form, "shapeListBox1");
		}

		public void Dispose()
		{
			Ui.StopAnswering();
			form.Dispose();
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", userConfig);
			Directory.Delete(folder, true);
		}

		static void Mouse(Control control, string method, MouseButtons button, Point p)
		{
			// Calls the protected mouse method directly with a click count of 1, so no real
			// pointer is needed.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
		}

		/// <summary>Where a point of the shape's 0..100 square shows in the designer.</summary>
		Point InDesigner(float x, float y)
		{
			// ClientToShapeX(0) is the shape coordinate at client pixel 0; negated and scaled by
			// ShapeSize / 100, it gives the pixel where shape 0 lies. For example, -10 with
			// ShapeSize 200 puts shape 0 at pixel 20 and shape 50 at pixel 120.
			int left = (int)Math.Round((0 - designer.ClientToShapeX(0)) * designer.ShapeSize / 100);
			int top = (int)Math.Round((0 - designer.ClientToShapeY(0)) * designer.ShapeSize / 100);
			return new Point(left + (int)(x * designer.ShapeSize / 100), top + (int)(y * designer.ShapeSize / 100));
		}

		void DragInDesigner(Point from, Point to)
		{
			// Makes one move straight to the end point, unlike Ui.Drag, which passes through a
			// midpoint.
			Mouse(designer, "OnMouseDown", MouseButtons.Left, from);
			Mouse(designer, "OnMouseMove", MouseButtons.Left, to);
			Mouse(designer, "OnMouseUp", MouseButtons.Left, to);
		}

		static Action<Form> SetNumber(decimal value)
		{
			return f =>
			{
				// Number dialogs have a single NumericUpDown; its value is set before OK is
				// pressed.
				f.Controls.OfType<NumericUpDown>().Single().Value = value;
				Ui.Press("OK")(f);
			};
		}

		[Fact]
		public void NewShapeIsARectangleCloneShownInTheDesignerPreviewAndCode()
		{
			Ui.Handler(form, "menuItemNewShape_Click");
			Shape shape = list.GetShapeAt(list.SelectedIndex);
			Assert.Equal("newShape1", shape.Id);
			// A new shape is a separate copy of Rectangle, with its right edge as a line in the C#
			// code.
			Assert.NotSame(Shape.FromId("Rectangle"), shape);
			Assert.Same(shape, designer.Shape);
			Assert.Contains("new LineTemplate(100, 0, 100, 100)", Ui.Field<TextBox>(form, "textBox1").Text);
			Assert.StartsWith("' VB.NET ShapeTemplate definition", Ui.Field<TextBox>(form, "textBox2").Text);
			ShapeNode preview = (ShapeNode)Ui.Field<DiagramView>(form, "flowChart1").Diagram.Nodes.Single();
			Assert.Same(shape, preview.Shape);
			Assert.True(preview.PolygonalTextLayout);
		}

		[Fact]
		public void DraggingAnOutlinePointSnapsItAndEditsTheShapeItself()
		{
			Ui.Handler(form, "menuItemNewShape_Click");
			Shape shape = designer.Shape;
			// The top-right corner dragged to 81, 19 snaps to 80, 20, which now ends the top edge
			// and starts the right one.
			DragInDesigner(InDesigner(100, 0), InDesigner(81, 19));
			Assert.Contains("new LineTemplate(0, 0, 80, 20)", Ui.Field<TextBox>(form, "textBox1").Text);
			Assert.Contains("New LineTemplate(80, 20, 100, 100)", Ui.Field<TextBox>(form, "textBox2").Text);
			// A clone shown in the designer still exports the moved point, so the drag changed the
			// shape object itself.
			designer.Shape = (Shape)shape.Clone();
			Assert.Contains("new LineTemplate(0, 0, 80, 20),", string.Join("\n", designer.ExportTemplateCode(MindFusion.Tools.ShapeDesignerCtrl.SourceCodeLanguage.CSharp)));
			designer.Shape = shape;
			Assert.Same(shape, Ui.Field<DiagramView>(form, "flowChart1").Diagram.Nodes.Cast<ShapeNode>().Single().Shape);

			// A move with no button pressed reports the shape coordinate under the pointer in the
			// status bar.
			Mouse(designer, "OnMouseMove", MouseButtons.None, InDesigner(50, 25));
			Assert.Equal(new PointF(50, 25).ToString(), Ui.Field<StatusBar>(form, "statusBar1").Text);
		}

		[Fact]
		public void SavedLibraryOpensWithItsEditedShapes()
		{
			string file = Path.Combine(folder, "shapes.shl");
			Ui.Handler(form, "menuItemNewShape_Click");
			// Only newShape1 is edited; newShape2 is added after it, before saving.
			DragInDesigner(InDesigner(100, 0), InDesigner(80, 20));
			Ui.Handler(form, "menuItemNewShape_Click");
			Ui.Answer(Ui.Type(file, "Save"));
			Ui.Handler(form, "menuItemSave_Click");

			Ui.Handler(form, "menuItemNewLibrary_Click");
			// The new library's shape is numbered newShape3, so numbering carries on from the
			// earlier shapes.
			Assert.Equal(new[] { "newShape3" }, list.Shapes.Select(s => s.Id));
			Ui.Answer(Ui.Type(file, "Open"));
			Ui.Handler(form, "menuItemOpenLibrary_Click");
			Assert.Equal(new[] { "newShape1", "newShape2" }, list.Shapes.Select(s => s.Id));
			// After opening, the designer shows the edited first shape.
			Assert.Contains("new LineTemplate(0, 0, 80, 20),", string.Join("\n", designer.ExportTemplateCode(MindFusion.Tools.ShapeDesignerCtrl.SourceCodeLanguage.CSharp)));
		}

		[Fact]
		public void SettingsAreAppliedAtOnceAndKeptForTheNextStart()
		{
			Settings settings = Ui.Field<Settings>(form, "settings");
			// A setting change reaches the designer without any menu action.
			settings.GridColor = Color.Red;
			Assert.Equal(Color.Red.ToArgb(), designer.GridColor.ToArgb());
			Ui.Answer(SetNumber(20));
			Ui.Handler(form, "menuItemGridSpacing_Click");
			Ui.Answer(SetNumber(300));
			Ui.Handler(form, "menuItemShapeSize_Click");
			Ui.Answer(SetNumber(12));
			Ui.Handler(form, "menuItemRoundRectRadius_Click");
			// The Settings menu opens before its Show Grid item is clicked.
			Ui.Handler(form, "menuItemSettings_Popup");
			Ui.Handler(form, "menuItemShowGrid_Click");
			Assert.Equal(new[] { 20, 300, 12 }, new[] { designer.GridSpacing, designer.ShapeSize, designer.RoundRectRadius });

			// This handler leaves the form hidden; the settings must be stored by then for the new
			// form that Start makes.
			Ui.Handler(form, "menuItem7_Click");
			Assert.False(form.Visible);
			form.Dispose();
			Start();
			Assert.Equal(Color.Red.ToArgb(), designer.GridColor.ToArgb());
			Assert.Equal(300, designer.ShapeSize);
			Assert.False(designer.ShowGrid);
			Ui.Handler(form, "menuItemSettings_Popup");
			// The menu's check mark is refreshed from the setting when the menu pops up.
			Assert.False(Ui.Field<MenuItem>(form, "menuItemShowGrid").Checked);
		}

		[Fact]
		public void ListMenuRenamesClonesEditsPropertiesAndDeletes()
		{
			Ui.Handler(form, "menuItemNewShape_Click");
			Ui.Handler(form, "menuItemNewShape_Click");
			// The right-click below pops up the list's context menu, which is closed shortly after
			// so the test can go on.
			Ui.CloseWhenShown(Ui.Field<ContextMenu>(form, "contextMenuForListBox"), form);
			Rectangle first = list.GetItemRectangle(0);
			Mouse(list, "OnMouseDown", MouseButtons.Right, new Point(first.X + 5, first.Y + 5));
			// The right-click also selects the item under it and loads that shape into the
			// designer.
			Assert.Equal(0, list.SelectedIndex);
			Assert.Same(list.GetShapeAt(0), designer.Shape);

			Ui.Handler(form, "menuItemRename_Click");
			TextBox rename = list.Controls.OfType<TextBox>().Single();
			rename.Text = "Box";
			// Enter commits the rename.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rename, new object[] { new KeyEventArgs(Keys.Enter) });
			Assert.Equal("Box", list.GetShapeAt(0).DisplayName);

			Ui.Handler(form, "menuItemClone_Click");
			// The clone goes right after the selected shape and takes the next number, newShape3.
			Assert.Equal(new[] { "newShape1", "newShape3", "newShape2" }, list.Shapes.Select(s => s.Id));
			Assert.NotSame(list.GetShapeAt(0), list.GetShapeAt(1));

			Ui.Answer(f =>
			{
				// The first text box takes the id and the last one the display name.
				f.Controls.OfType<TextBox>().First().Text = "door";
				f.Controls.OfType<TextBox>().Last().Text = "Door";
				Ui.Press("OK")(f);
			});
			Ui.Handler(form, "menuItemProperties_Click");
			Assert.Equal("door", list.GetShapeAt(0).Id);
			Assert.Equal("Door", list.GetShapeAt(0).DisplayName);

			Ui.Handler(form, "menuItemDeleteShape_Click");
			Assert.Equal(2, list.ShapeCount);
			// After the selected first shape is deleted, two are left and the designer shows the
			// new first one.
			Assert.Same(list.GetShapeAt(0), designer.Shape);
		}

		[Fact]
		public void InsertImageShowsTheFileBehindTheShape()
		{
			string image = Path.Combine(folder, "trace.png");
			// A 4 by 4 image is saved so the loaded image's size can be checked.
			new Bitmap(4, 4).Save(image);
			Ui.Answer(Ui.Type(image, "Open"));
			Ui.Handler(form, "menuItemInsertImage_Click");
			Assert.Equal(new Size(4, 4), designer.Image.Size);
		}

		[Fact]
		public void HelpShowsAndCloses()
		{
			string text = null;
			// The help dialog's text is captured before Close is pressed.
			Ui.Answer(f => { text = f.Controls.OfType<TextBox>().Single().Text; Ui.Press("Close")(f); });
			Ui.Handler(form, "menuItem2_Click");
			Assert.Contains("Drag a point", text);
		}
	}
}
