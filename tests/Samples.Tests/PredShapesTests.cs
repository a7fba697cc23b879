/*
 * Tests the predefined shapes sample, whose diagram is a gallery of unlocked icon nodes, each
 * paired with a locked, transparent label node that names its shape. The tests read the gallery
 * from the form's single DiagramView, drag an icon, and drive the print and exit menu handlers.
 * Print is checked by rendering the preview into page images.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.VB.PredShapes;
using Xunit;

namespace Samples.Tests
{
	public class PredShapesTests : IDisposable
	{
		readonly MainForm form = new MainForm();
		readonly DiagramView view;

		public PredShapesTests()
		{
			form.Show();
			view = form.Controls.OfType<DiagramView>().Single();
		}

		public void Dispose()
		{
			Ui.StopAnswering();
			form.Dispose();
		}

		[Fact]
		public void GalleryShowsEachShapeOnceInEightColumnsWithItsName()
		{
			ShapeNode[] icons = view.Diagram.Nodes.Cast<ShapeNode>().Where(n => !n.Locked).ToArray();
			ShapeNode[] labels = view.Diagram.Nodes.Cast<ShapeNode>().Where(n => n.Locked && n.Transparent).ToArray();
			// Every shape with an outline appears except two, the DoubleArrow and RevWithCirc
			// arrowheads checked on the next line.
			Assert.Equal(Shape.Shapes.Count(s => s.Outline.Length > 0) - 2, icons.Length);
			Assert.DoesNotContain(icons, n => n.Shape == ArrowHeads.DoubleArrow || n.Shape == ArrowHeads.RevWithCirc);
			// Labels come in the same order as the icons, and each label's text is its shape's Id.
			Assert.Equal(icons.Select(n => n.Shape.Id), labels.Select(n => n.Text));
			// There are eight distinct column positions: icon 7 ends the first row, and icon 8
			// starts the second row under icon 0.
			Assert.Equal(8, icons.Select(n => n.Bounds.X).Distinct().Count());
			Assert.Equal(icons[0].Bounds.Y, icons[7].Bounds.Y);
			Assert.Equal(icons[0].Bounds.X, icons[8].Bounds.X);
		}

		[Fact]
		public void DraggingAnIconTakesItsLabelAlong()
		{
			// The test takes node 1 to be the first icon's label, in line with the icon-then-label
			// order.
			ShapeNode icon = view.Diagram.Nodes.Cast<ShapeNode>().First(), label = view.Diagram.Nodes.Cast<ShapeNode>().ElementAt(1);
			RectangleF before = label.Bounds;
			Rectangle r = view.DocToClient(icon.Bounds);
			Point center = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
			// The click selects the icon, so the drag that follows moves it.
			Ui.Click(view, center.X, center.Y);
			Ui.Drag(view, center.X, center.Y, center.X + 60, center.Y + 100);
			// The label's horizontal shift equals the icon's new X minus 2, and the label also
			// moves down.
			Assert.Equal(icon.Bounds.X - 2, label.Bounds.X - before.X, 3);
			Assert.True(label.Bounds.Y > before.Y);
		}

		[Fact]
		public void PrintShowsAPreviewOfTheWholeGalleryOnOnePage()
		{
			string name = null;
			PreviewPageInfo[] pages = null;
			Ui.Answer(f =>
			{
				// Printing into a PreviewPrintController collects the pages as images without
				// needing a printer.
				PrintDocument document = ((PrintPreviewDialog)f).Document;
				name = document.DocumentName;
				var preview = new PreviewPrintController();
				document.PrintController = preview;
				document.Print();
				pages = preview.GetPreviewPageInfo();
				f.Close();
			});
			Ui.Handler(form, "menuItem1_Click");
			Assert.Equal("MindFusion.Diagramming predefined shapes", name);
			// Exactly one page is expected.
			Bitmap page = (Bitmap)Assert.Single(pages).Image;
			// The gallery is wider than high, so scaled to the page's width it fills the top of the page.
			Func<int, int, bool> inked = (x, y) => page.GetPixel(x, y).ToArgb() != page.GetPixel(0, 0).ToArgb();
			// A pixel counts as inked when it differs from the top-left pixel, which is taken as
			// the paper colour. Some row in the top quarter must be inked, and no row in the
			// bottom half may be.
			Assert.Contains(Enumerable.Range(0, page.Height / 4), y => Enumerable.Range(0, page.Width).Any(x => inked(x, y)));
			Assert.DoesNotContain(Enumerable.Range(page.Height / 2, page.Height / 2), y => Enumerable.Range(0, page.Width).Any(x => inked(x, y)));
		}

		[Fact]
		public void ExitClosesTheWindow()
		{
			Ui.Handler(form, "menuItem2_Click");
			// The test passes whether closing disposed the form or only hid it.
			Assert.True(form.IsDisposed || !form.Visible);
		}
	}
}
