/*
 * Tests the PDF exporter sample's demo diagram, its PNG, PDF and SVG export buttons, and its wheel
 * zoom. Each test shows a fresh form and owns a unique temp folder, which Dispose deletes together
 * with every file exported into it. Export returns the path it used, so tests can reopen the
 * output as a bitmap, as text or as XML.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.PdfExporter;
using Xunit;

namespace Samples.Tests
{
	public class PdfExporterTests : IDisposable
	{
		readonly MainForm form = new MainForm();
		readonly DiagramView view;
		readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public PdfExporterTests()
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

		/// <summary>Exports through the program's button, answering its save dialog with a file of the folder.</summary>
		string Export(string handler, string name)
		{
			string path = Path.Combine(folder, name);
			Ui.Answer(Ui.Type(path, "Save"));
			Ui.Handler(form, handler);
			return path;
		}

		static Color PixelAt(Bitmap image, float xMm, float yMm)
		{
			// Maps millimetres to pixels at 96 dpi, where 25.4 mm is one inch; for example, 29 mm
			// gives 29 × 96 / 25.4 ≈ 109.6, truncated to pixel 109.
			return image.GetPixel((int)(xMm * 96 / 25.4f), (int)(yMm * 96 / 25.4f));
		}

		[Fact]
		public void LoadBuildsTheDemoDiagram()
		{
			Diagram diagram = view.Diagram;
			// The demo holds six shape nodes, one table, one container and five links; the table's
			// cell at column 1, row 0 reads Description.
			Assert.Equal(6, diagram.Nodes.OfType<ShapeNode>().Count());
			Assert.Single(diagram.Nodes.OfType<TableNode>());
			Assert.Single(diagram.Nodes.OfType<ContainerNode>());
			Assert.Equal(5, diagram.Links.Count);
			Assert.Equal("Description", diagram.Nodes.OfType<TableNode>().Single()[1, 0].Text);
			Assert.True(view.ShowScrollbars);
		}

		[Fact]
		public void PngShowsTheNodesOverTheCustomDrawnBackground()
		{
			using (var image = new Bitmap(Export("btnPngExport_Click", "diagram.png")))
			{
				// Inside the background box, below its text.
				Assert.Equal(Color.SeaShell.ToArgb(), PixelAt(image, 1, 29).ToArgb());
				// Beside the text in node3, filled with a solid brush.
				Assert.Equal(Color.DeepSkyBlue.ToArgb(), PixelAt(image, 86, 26).ToArgb());
				// Outside any item.
				Assert.Equal(Color.White.ToArgb(), PixelAt(image, 100, 10).ToArgb());
			}
		}

		[Fact]
		public void PdfHoldsTheDiagramWithFontsAndTheBackgroundImage()
		{
			// Reading the PDF as text is enough to find its header and the font and image object
			// markers.
			string pdf = File.ReadAllText(Export("btnPdfExport_Click", "diagram.pdf"));
			Assert.StartsWith("%PDF", pdf);
			Assert.Contains("/Font", pdf);
			// \s* allows any whitespace between /Subtype and /Image.
			Assert.Matches(@"/Subtype\s*/Image", pdf);
		}

		[Fact]
		public void SvgHoldsTheTextsStyledAndTheImagesInline()
		{
			string path = Export("btnSvgExport_Click", "diagram.svg");
			XNamespace svg = "http://www.w3.org/2000/svg";
			XDocument doc = XDocument.Load(path);
			var texts = doc.Descendants(svg + "text").ToList();
			Assert.Contains(texts, t => t.Value == "Member");
			Assert.Contains(texts, t => t.Value == "some" && (string)t.Attribute("font-weight") == "bold");
			Assert.Contains(texts, t => t.Value == "formatted" && (string)t.Attribute("fill") == "#0000FF");
			// No text element may contain a literal <, so formatting tags did not leak into the
			// visible text.
			Assert.DoesNotContain(texts, t => t.Value.Contains("<"));
			// Every image must be embedded as a PNG data URI in its xlink:href.
			Assert.All(doc.Descendants(svg + "image"), i =>
				Assert.StartsWith("data:image/png", (string)i.Attribute(XName.Get("href", "http://www.w3.org/1999/xlink"))));
			// The SVG is the only file written, so no image went out to a separate file.
			Assert.Single(Directory.GetFiles(folder));
		}

		[Fact]
		public void MouseWheelZoomsByThreePercentANotch()
		{
			// One wheel notch of 120 takes the zoom from 100 to 103.
			Ui.Wheel(view, 120);
			Assert.Equal(103, view.ZoomFactor);
		}
	}
}
