// Stand-in for MindFusion.Drawing's brushes: each one describes a fill and makes the GDI+ brush
// that paints it over a given rectangle in document units (millimetres).
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Drawing
{
	public abstract class Brush
	{
		/// <summary>A GDI+ brush filling bounds, or null when this brush paints nothing.</summary>
		internal abstract System.Drawing.Brush CreateGdiBrush(RectangleF bounds);
	}

	public class SolidBrush : Brush
	{
		public SolidBrush(Color color)
		{
			Color = color;
		}

		/// <summary>A brush of the colour written as #AARRGGBB or #RRGGBB.</summary>
		public SolidBrush(string color)
		{
			int argb = System.Convert.ToInt32(color.TrimStart('#'), 16);
			Color = Color.FromArgb(color.Length <= 7 ? unchecked(argb | (int)0xFF000000) : argb);
		}

		public Color Color { get; set; }

		internal override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			return new System.Drawing.SolidBrush(Color);
		}
	}

	public class HatchBrush : Brush
	{
		public HatchBrush(HatchStyle style, Color foreColor, Color backColor)
		{
			HatchStyle = style;
			ForeColor = foreColor;
			BackColor = backColor;
		}

		public HatchStyle HatchStyle { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }

		internal override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			return new System.Drawing.Drawing2D.HatchBrush(HatchStyle, ForeColor, BackColor);
		}
	}

	public class LinearGradientBrush : Brush
	{
		/// <summary>A gradient written as "angle;#AARRGGBB;#AARRGGBB;...".</summary>
		public LinearGradientBrush(string brush)
		{
			string[] parts = brush.Split(';');
			Angle = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
			Color1 = new SolidBrush(parts[1]).Color;
			Color2 = new SolidBrush(parts[2]).Color;
		}

		/// <summary>A gradient from left to right.</summary>
		public LinearGradientBrush(Color color1, Color color2) : this(color1, color2, 0)
		{
		}

		public LinearGradientBrush(Color color1, Color color2, float angle)
		{
			Color1 = color1;
			Color2 = color2;
			Angle = angle;
		}

		public Color Color1 { get; set; }
		public Color Color2 { get; set; }
		public float Angle { get; set; }

		internal override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return new System.Drawing.SolidBrush(Color1);
			return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, Color1, Color2, Angle);
		}
	}

	public class TextureBrush : Brush
	{
		public TextureBrush(Image image)
		{
			Image = image;
		}

		public Image Image { get; set; }

		internal override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			if (Image == null)
				return null;
			var brush = new System.Drawing.TextureBrush(Image, WrapMode.Tile);
			// One image pixel is drawn at its own resolution, converted to millimetres.
			brush.TranslateTransform(bounds.X, bounds.Y);
			SizeF pixel = PixelSize(Image);
			brush.ScaleTransform(pixel.Width, pixel.Height);
			return brush;
		}

		/// <summary>The size of an image's pixel in millimetres; 96 dpi when the image gives none.</summary>
		internal static SizeF PixelSize(Image image)
		{
			float x = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96;
			float y = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
			return new SizeF(25.4f / x, 25.4f / y);
		}
	}

	/// <summary>How an image fills a rectangle: scaled to fit it whole, at its own size in the middle, stretched, or tiled.</summary>
	public enum ImageAlign
	{
		Fit,
		Center,
		Stretch,
		Tile
	}
}

namespace MindFusion.Drawing
{
	/// <summary>The colour and width of lines; a zero width draws the thinnest line.</summary>
	public class Pen
	{
		/// <summary>A pen of the thinnest width.</summary>
		public Pen(Color color) : this(color, 0)
		{
		}

		public Pen(Color color, float width)
		{
			Color = color;
			Width = width;
		}

		public Color Color { get; set; }
		public float Width { get; set; }
		/// <summary>Splits the line into parallel strokes, as fractions of its width.</summary>
		public float[] CompoundArray { get; set; }

		/// <summary>A GDI+ pen of this colour and width; the caller disposes it.</summary>
		public System.Drawing.Pen CreateGdiPen()
		{
			return new System.Drawing.Pen(Color, Width);
		}
	}
}
