// Part of the MindFusion.Diagramming stand-in: writes a diagram to a PDF file through PDFsharp.
// Shapes, solid fills, lines and text are PDF vectors; other brushes and what DrawBackground
// draws are embedded as images.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace MindFusion.Diagramming.Export
{
	public class PdfExporter
	{
		public void Export(Diagram diagram, string path)
		{
			DejaVuFontResolver.Install();
			RectangleF bounds = diagram.GetContentBounds();
			using (var document = new PdfDocument())
			{
				// Writes one page, exactly the size of the diagram's content bounds in
				// millimetres, with no margins. MindFusion's PdfExporter lays the diagram out on
				// pages of its PageSize setting.
				PdfPage page = document.AddPage();
				page.Width = XUnit.FromMillimeter(bounds.Width);
				page.Height = XUnit.FromMillimeter(bounds.Height);
				using (XGraphics gfx = XGraphics.FromPdfPage(page))
				{
					gfx.ScaleTransform(72 / 25.4);
					gfx.TranslateTransform(-bounds.X, -bounds.Y);
					diagram.Draw(new PdfCanvas(gfx), bounds);
				}
				document.Save(path);
			}
		}

		class PdfCanvas : VectorCanvas
		{
			readonly XGraphics gfx;

			public PdfCanvas(XGraphics gfx)
			{
				this.gfx = gfx;
			}

			static XGraphicsPath Convert(GraphicsPath path)
			{
				var result = new XGraphicsPath { FillMode = path.FillMode == FillMode.Winding ? XFillMode.Winding : XFillMode.Alternate };
				foreach (var figure in MindFusion.Geometry.Figures.Flatten(path))
				{
					var points = new XPoint[figure.Key.Length];
					for (int i = 0; i < points.Length; i++)
						points[i] = new XPoint(figure.Key[i].X, figure.Key[i].Y);
					result.StartFigure();
					if (figure.Value)
						result.AddPolygon(points);
					else
						result.AddLines(points);
				}
				return result;
			}

			static XColor Convert(Color c)
			{
				return XColor.FromArgb(c.A, c.R, c.G, c.B);
			}

			protected override void FillSolid(GraphicsPath path, Color color)
			{
				gfx.DrawPath(new XSolidBrush(Convert(color)), Convert(path));
			}

			public override void DrawPath(GraphicsPath path, Color color, float width)
			{
				gfx.DrawPath(new XPen(Convert(color), width), Convert(path));
			}

			public override void DrawText(TextRun run)
			{
				var style = (run.Font.Bold ? XFontStyleEx.Bold : 0) | (run.Font.Italic ? XFontStyleEx.Italic : 0);
				var font = new XFont(run.Font.FontFamily.Name, run.Font.Size, style);
				// The PDF's font may be wider than the one the layout measured: draw the run to its laid-out width.
				double drawn = gfx.MeasureString(run.Text, font).Width;
				XGraphicsState state = gfx.Save();
				gfx.TranslateTransform(run.X, run.Y + run.Ascent);
				if (drawn > 0)
					gfx.ScaleTransform(run.Width / drawn, 1);
				gfx.DrawString(run.Text, font, new XSolidBrush(Convert(run.Color)), 0, 0, XStringFormats.BaseLineLeft);
				gfx.Restore(state);
			}

			protected override void DrawImage(Bitmap image, RectangleF bounds, GraphicsPath clip)
			{
				var stream = new MemoryStream();
				image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				stream.Position = 0;
				XGraphicsState state = gfx.Save();
				if (clip != null)
					gfx.IntersectClip(Convert(clip));
				gfx.DrawImage(XImage.FromStream(stream), bounds.X, bounds.Y, bounds.Width, bounds.Height);
				gfx.Restore(state);
			}
		}

		/// <summary>Gives PDFsharp the machine's DejaVu fonts: monospaced for Courier, sans serif otherwise.</summary>
		class DejaVuFontResolver : IFontResolver
		{
			const string Folder = "/usr/share/fonts/truetype/dejavu/";
			static readonly object installed = new object();
			static bool done;

			public static void Install()
			{
				lock (installed)
				{
					if (done)
						return;
					GlobalFontSettings.FontResolver = new DejaVuFontResolver();
					done = true;
				}
			}

			public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
			{
				string name = familyName.ToLowerInvariant();
				string family = name.Contains("courier") || name.Contains("mono") ? "DejaVuSansMono" : "DejaVuSans";
				string face = family + (bold && italic ? "-BoldOblique" : bold ? "-Bold" : italic ? "-Oblique" : "");
				return File.Exists(Folder + face + ".ttf") ? new FontResolverInfo(face) : new FontResolverInfo(family, bold, italic);
			}

			public byte[] GetFont(string faceName)
			{
				return File.ReadAllBytes(Folder + faceName + ".ttf");
			}
		}
	}
}
