// Part of the MindFusion.Diagramming stand-in: one drawing surface interface that the items draw on,
// for the screen and PNG (GDI+), PDF and SVG alike. Everything is in document units (millimetres).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace MindFusion.Diagramming
{
	internal interface ICanvas
	{
		void FillPath(GraphicsPath path, MindFusion.Drawing.Brush brush);
		void DrawPath(GraphicsPath path, Color color, float width);
		void DrawText(TextRun run);
		/// <summary>Lets GDI+ code draw over bounds, with the Graphics in document units.</summary>
		void DrawCustom(RectangleF bounds, Action<Graphics> draw);
	}

	internal class GdiCanvas : ICanvas
	{
		readonly Graphics g;

		internal Graphics Graphics
		{
			get { return g; }
		}

		public GdiCanvas(Graphics graphics)
		{
			g = graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
		}

		public void FillPath(GraphicsPath path, MindFusion.Drawing.Brush brush)
		{
			using (System.Drawing.Brush b = brush?.CreateGdiBrush(path.GetBounds()))
				if (b != null)
					g.FillPath(b, path);
		}

		public void DrawPath(GraphicsPath path, Color color, float width)
		{
			using (var pen = new Pen(color, width))
				g.DrawPath(pen, path);
		}

		public void DrawText(TextRun run)
		{
			using (var b = new System.Drawing.SolidBrush(run.Color))
				g.DrawString(run.Text, run.Font, b, run.X, run.Y, StringFormat.GenericTypographic);
		}

		public void DrawCustom(RectangleF bounds, Action<Graphics> draw)
		{
			GraphicsState state = g.Save();
			draw(g);
			g.Restore(state);
		}

		/// <summary>A Graphics that maps document bounds, scaled by zoom, onto pixels at the origin.</summary>
		public static void MapDocument(Graphics g, RectangleF bounds, float pixelsPerMm)
		{
			g.PageUnit = GraphicsUnit.Pixel;
			g.ScaleTransform(pixelsPerMm, pixelsPerMm);
			g.TranslateTransform(-bounds.X, -bounds.Y);
		}

		/// <summary>Draws onto a transparent bitmap of bounds at the given resolution.</summary>
		public static Bitmap Rasterize(RectangleF bounds, float pixelsPerMm, Action<Graphics> draw)
		{
			int w = Math.Max(1, Math.Min(4000, (int)Math.Ceiling(bounds.Width * pixelsPerMm)));
			int h = Math.Max(1, Math.Min(4000, (int)Math.Ceiling(bounds.Height * pixelsPerMm)));
			var bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.Transparent);
				MapDocument(g, bounds, Math.Min(w / Math.Max(bounds.Width, 0.01f), h / Math.Max(bounds.Height, 0.01f)));
				draw(g);
			}
			return bitmap;
		}
	}

	/// <summary>A surface that passes on only lines and texts.</summary>
	internal class OutlineCanvas : ICanvas
	{
		readonly ICanvas canvas;

		public OutlineCanvas(ICanvas canvas)
		{
			this.canvas = canvas;
		}

		public void FillPath(GraphicsPath path, MindFusion.Drawing.Brush brush) { }
		public void DrawCustom(RectangleF bounds, Action<Graphics> draw) { }
		public void DrawPath(GraphicsPath path, Color color, float width) { canvas.DrawPath(path, color, width); }
		public void DrawText(TextRun run) { canvas.DrawText(run); }
	}

	/// <summary>
	/// Base of the PDF and SVG surfaces: solid fills and text stay vectors; other brushes and
	/// custom GDI+ drawing are drawn into images.
	/// </summary>
	internal abstract class VectorCanvas : ICanvas
	{
		const float RasterPixelsPerMm = 8;

		protected abstract void FillSolid(GraphicsPath path, Color color);
		protected abstract void DrawImage(Bitmap image, RectangleF bounds, GraphicsPath clip);
		public abstract void DrawPath(GraphicsPath path, Color color, float width);
		public abstract void DrawText(TextRun run);

		public void FillPath(GraphicsPath path, MindFusion.Drawing.Brush brush)
		{
			var solid = brush as MindFusion.Drawing.SolidBrush;
			if (solid != null)
			{
				FillSolid(path, solid.Color);
				return;
			}
			RectangleF bounds = path.GetBounds();
			using (System.Drawing.Brush b = brush?.CreateGdiBrush(bounds))
			{
				if (b == null)
					return;
				using (Bitmap image = GdiCanvas.Rasterize(bounds, RasterPixelsPerMm, g => g.FillRectangle(b, bounds)))
					DrawImage(image, bounds, path);
			}
		}

		public void DrawCustom(RectangleF bounds, Action<Graphics> draw)
		{
			using (Bitmap image = GdiCanvas.Rasterize(bounds, RasterPixelsPerMm, draw))
				DrawImage(image, bounds, null);
		}
	}
}
