// Part of the MindFusion.Diagramming stand-in: wraps an item's text inside its bounds (or inside its
// shape's outline for polygonal layout), with the <b>, <i> and <color=#RRGGBB> tags of styled text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;

namespace MindFusion.Diagramming
{
	/// <summary>A piece of text placed at X, Y (its top left) in document units.</summary>
	internal class TextRun
	{
		public string Text;
		public Font Font;
		public Color Color;
		/// <summary>X, Y and the width the layout measured; a PDF draws the run to that width.</summary>
		public float X, Y, Width;

		/// <summary>Distance from the run's top to its baseline.</summary>
		public float Ascent
		{
			get
			{
				FontFamily f = Font.FontFamily;
				return Font.Size * f.GetCellAscent(Font.Style) / f.GetEmHeight(Font.Style);
			}
		}
	}

	internal static class TextLayout
	{
		static readonly Regex Tag = new Regex(@"<(/?)(b|i|color)(=#([0-9a-fA-F]{6}))?>", RegexOptions.IgnoreCase);
		static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();
		static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));
		const float MeasureScale = 10;

		class Piece
		{
			public string Text;
			public FontStyle Style;
			public Color Color;
			public bool SpaceBefore, BreakBefore;
			public float Width;
		}

		/// <summary>The size of a font's em in millimetres.</summary>
		public static float EmSize(Font font)
		{
			switch (font.Unit)
			{
				case GraphicsUnit.Point: return font.Size * 25.4f / 72;
				case GraphicsUnit.Inch: return font.Size * 25.4f;
				case GraphicsUnit.Document: return font.Size * 25.4f / 300;
				case GraphicsUnit.Pixel:
				case GraphicsUnit.Display: return font.Size * 25.4f / 96;
				default: return font.Size;
			}
		}

		/// <summary>A shared font of the family in world units (millimetres).</summary>
		public static Font GetFont(string family, float size, FontStyle style)
		{
			string key = family + "|" + size + "|" + style;
			Font font;
			if (!fonts.TryGetValue(key, out font))
				fonts[key] = font = new Font(family, size, style, GraphicsUnit.World);
			return font;
		}

		public static List<TextRun> Layout(string text, bool styled, Font font, Color color,
			RectangleF rect, GraphicsPath outline, StringFormat format)
		{
			var runs = new List<TextRun>();
			if (string.IsNullOrEmpty(text) || font == null)
				return runs;

			string family = font.FontFamily.Name;
			float em = EmSize(font);
			List<Piece> pieces = Parse(text, styled, font.Style, color);
			foreach (Piece p in pieces)
				p.Width = Measure(p.Text, family, em, p.Style);
			float space = Measure(" ", family, em, font.Style);
			FontFamily ff = font.FontFamily;
			float lineHeight = em * ff.GetLineSpacing(font.Style) / ff.GetEmHeight(font.Style);

			int lines = Place(pieces, rect, outline, rect.Top, lineHeight, space, family, em, null, format.Alignment);
			float top = rect.Top + Math.Max(0, (rect.Height - lines * lineHeight) * Share(format.LineAlignment));
			Place(pieces, rect, outline, top, lineHeight, space, family, em, runs, format.Alignment);
			return runs;
		}

		/// <summary>The size of the text's lines, unwrapped, in the font.</summary>
		public static SizeF MeasureBlock(string text, Font font)
		{
			float em = EmSize(font);
			FontFamily ff = font.FontFamily;
			float lineHeight = em * ff.GetLineSpacing(font.Style) / ff.GetEmHeight(font.Style);
			string[] lines = (text ?? "").Split('\n');
			return new SizeF(lines.Max(l => Measure(l, ff.Name, em, font.Style)), lines.Length * lineHeight);
		}

		/// <summary>How much of the free space goes before the text: none, half or all.</summary>
		static float Share(StringAlignment alignment)
		{
			return alignment == StringAlignment.Near ? 0 : alignment == StringAlignment.Center ? 0.5f : 1;
		}

		static float Measure(string s, string family, float em, FontStyle style)
		{
			Font f = GetFont(family, em * MeasureScale, style);
			return measure.MeasureString(s, f, PointF.Empty, StringFormat.GenericTypographic).Width / MeasureScale;
		}

		static List<Piece> Parse(string text, bool styled, FontStyle baseStyle, Color baseColor)
		{
			var pieces = new List<Piece>();
			var colors = new Stack<Color>();
			FontStyle style = baseStyle;
			Color color = baseColor;
			bool space = false, lineBreak = false;
			int pos = 0;
			while (pos < text.Length)
			{
				Match tag = styled ? Tag.Match(text, pos) : Match.Empty;
				int end = tag.Success ? tag.Index : text.Length;
				foreach (char c in text.Substring(pos, end - pos))
				{
					if (c == '\n')
					{
						lineBreak = true;
						space = false;
					}
					else if (char.IsWhiteSpace(c))
						space = true;
					else if (pieces.Count > 0 && !space && !lineBreak && pieces[pieces.Count - 1].Style == style
						&& pieces[pieces.Count - 1].Color == color)
						pieces[pieces.Count - 1].Text += c;
					else
					{
						pieces.Add(new Piece { Text = c.ToString(), Style = style, Color = color,
							SpaceBefore = space, BreakBefore = lineBreak });
						space = lineBreak = false;
					}
				}
				if (!tag.Success)
					break;
				bool close = tag.Groups[1].Value == "/";
				string name = tag.Groups[2].Value.ToLowerInvariant();
				FontStyle flag = name == "b" ? FontStyle.Bold : name == "i" ? FontStyle.Italic : FontStyle.Regular;
				if (name == "color")
				{
					if (close)
						color = colors.Count > 0 ? colors.Pop() : baseColor;
					else
					{
						colors.Push(color);
						color = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(tag.Groups[4].Value, 16)));
					}
				}
				else
					style = close ? style & ~flag : style | flag;
				pos = tag.Index + tag.Length;
			}
			return pieces;
		}

		/// <summary>Wraps the pieces into lines from top down; returns the number of lines.</summary>
		static int Place(List<Piece> pieces, RectangleF rect, GraphicsPath outline, float top,
			float lineHeight, float space, string family, float em, List<TextRun> runs, StringAlignment alignment)
		{
			int lines = 0, i = 0;
			float y = top;
			while (i < pieces.Count)
			{
				float left = rect.Left, right = rect.Right;
				if (outline != null && y < rect.Bottom)
				{
					float cx = rect.Left + rect.Width / 2;
					float[] a = MindFusion.Geometry.Figures.HorizontalSpan(outline, y + lineHeight * 0.1f, cx);
					float[] b = MindFusion.Geometry.Figures.HorizontalSpan(outline, y + lineHeight * 0.9f, cx);
					if (a == null || b == null || Math.Min(a[1], b[1]) - Math.Max(a[0], b[0]) < em * 2)
					{
						y += lineHeight / 2;
						continue;
					}
					left = Math.Max(rect.Left, Math.Max(a[0], b[0]) + em / 3);
					right = Math.Min(rect.Right, Math.Min(a[1], b[1]) - em / 3);
				}

				int first = i;
				float width = pieces[i].Width;
				for (i++; i < pieces.Count && !pieces[i].BreakBefore; i++)
				{
					float w = width + (pieces[i].SpaceBefore ? space : 0) + pieces[i].Width;
					if (w > right - left)
						break;
					width = w;
				}

				if (runs != null)
				{
					float x = left + (right - left - width) * Share(alignment);
					for (int k = first; k < i; k++)
					{
						if (k > first && pieces[k].SpaceBefore)
							x += space;
						// The words of one style on a line are one run, so that the renderer spaces them itself.
						TextRun last = k > first ? runs[runs.Count - 1] : null;
						if (last != null && pieces[k].Style == pieces[k - 1].Style && pieces[k].Color == pieces[k - 1].Color)
						{
							last.Text += (pieces[k].SpaceBefore ? " " : "") + pieces[k].Text;
							last.Width = x + pieces[k].Width - last.X;
						}
						else
							runs.Add(new TextRun { Text = pieces[k].Text, Font = GetFont(family, em, pieces[k].Style),
								Color = pieces[k].Color, X = x, Y = y, Width = pieces[k].Width });
						x += pieces[k].Width;
					}
				}
				lines++;
				y += lineHeight;
			}
			return lines;
		}
	}
}
