// Part of the MindFusion.Diagramming stand-in: the diagram's items and how each draws itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming
{
	public abstract class DiagramItem
	{
		internal Diagram Parent;
		string text = "";
		Font font;
		Color textColor = Color.Black;
		MindFusion.Drawing.Brush brush;

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; Repaint(); }
		}

		/// <summary>The item's font; the diagram's font until one is set.</summary>
		public Font Font
		{
			get { return font ?? Parent?.Font; }
			set { font = value; Repaint(); }
		}

		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; Repaint(); }
		}

		public MindFusion.Drawing.Brush Brush
		{
			get { return brush; }
			set { brush = value; Repaint(); }
		}

		internal abstract RectangleF GetBounds();
		internal abstract void Draw(ICanvas canvas);
		internal virtual void DrawShadow(ICanvas canvas) { }

		protected void Repaint()
		{
			Parent?.Invalidate();
		}

		internal const float LineWidth = 0.2f;
	}

	public abstract class DiagramNode : DiagramItem
	{
		internal static readonly SizeF ShadowOffset = new SizeF(1, 1);
		RectangleF bounds;
		MindFusion.Drawing.Brush shadowBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(90, Color.Black));

		protected DiagramNode(float x, float y, float width, float height)
		{
			bounds = new RectangleF(x, y, width, height);
			Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(220, 230, 250));
		}

		public RectangleF Bounds
		{
			get { return bounds; }
			set { bounds = value; Repaint(); }
		}

		/// <summary>The brush of the node's shadow; null draws no shadow.</summary>
		public MindFusion.Drawing.Brush ShadowBrush
		{
			get { return shadowBrush; }
			set { shadowBrush = value; Repaint(); }
		}

		internal override RectangleF GetBounds()
		{
			return bounds;
		}

		internal virtual GraphicsPath CreateOutline()
		{
			var path = new GraphicsPath();
			path.AddRectangle(bounds);
			return path;
		}

		internal override void DrawShadow(ICanvas canvas)
		{
			if (shadowBrush == null)
				return;
			using (GraphicsPath path = CreateOutline())
			{
				using (var shift = new Matrix())
				{
					shift.Translate(ShadowOffset.Width, ShadowOffset.Height);
					path.Transform(shift);
				}
				canvas.FillPath(path, shadowBrush);
			}
		}

		internal void DrawText(ICanvas canvas, string s, RectangleF rect, bool styled, GraphicsPath outline)
		{
			foreach (TextRun run in TextLayout.Layout(s, styled, Font, TextColor, rect, outline))
				canvas.DrawText(run);
		}
	}

	public class ShapeNode : DiagramNode
	{
		Shape shape = Shape.Rectangle;
		bool polygonalTextLayout, enableStyledText;

		internal ShapeNode(float x, float y, float width, float height) : base(x, y, width, height) { }

		public Shape Shape
		{
			get { return shape; }
			set { shape = value ?? Shape.Rectangle; Repaint(); }
		}

		/// <summary>Wraps the text inside the shape's outline rather than its bounding rectangle.</summary>
		public bool PolygonalTextLayout
		{
			get { return polygonalTextLayout; }
			set { polygonalTextLayout = value; Repaint(); }
		}

		/// <summary>Reads &lt;b&gt;, &lt;i&gt; and &lt;color=#RRGGBB&gt; in the text as formatting.</summary>
		public bool EnableStyledText
		{
			get { return enableStyledText; }
			set { enableStyledText = value; Repaint(); }
		}

		public MindFusion.Drawing.ImageAlign ImageAlign { get; set; }

		internal override GraphicsPath CreateOutline()
		{
			return shape.CreatePath(Bounds);
		}

		internal override void Draw(ICanvas canvas)
		{
			using (GraphicsPath path = CreateOutline())
			{
				canvas.FillPath(path, Brush);
				canvas.DrawPath(path, Color.Black, LineWidth);
				RectangleF r = Bounds;
				r.Inflate(-1, -1);
				DrawText(canvas, Text, r, enableStyledText, polygonalTextLayout ? path : null);
			}
		}
	}

	public class TableNode : DiagramNode
	{
		public class Cell
		{
			internal TableNode Table;
			string text = "";
			MindFusion.Drawing.Brush brush;

			public string Text
			{
				get { return text; }
				set { text = value ?? ""; Table.Repaint(); }
			}

			public MindFusion.Drawing.Brush Brush
			{
				get { return brush; }
				set { brush = value; Table.Repaint(); }
			}
		}

		readonly List<Cell[]> rows = new List<Cell[]>();
		int columnCount;

		internal TableNode(float x, float y, float width, float height, int columns, int rowCount)
			: base(x, y, width, height)
		{
			columnCount = columns;
			for (int i = 0; i < rowCount; i++)
				rows.Add(NewRow());
		}

		Cell[] NewRow()
		{
			var row = new Cell[columnCount];
			for (int c = 0; c < columnCount; c++)
				row[c] = new Cell { Table = this };
			return row;
		}

		/// <summary>The cell in that column and row.</summary>
		public Cell this[int column, int row]
		{
			get { return rows[row][column]; }
		}

		public float RowHeight { get; set; } = 6;

		internal override void Draw(ICanvas canvas)
		{
			RectangleF b = Bounds;
			using (GraphicsPath path = CreateOutline())
			{
				canvas.FillPath(path, Brush);
				float w = b.Width / Math.Max(1, columnCount);
				for (int r = 0; r < rows.Count && b.Top + r * RowHeight < b.Bottom; r++)
				{
					for (int c = 0; c < columnCount; c++)
					{
						var cell = new RectangleF(b.Left + c * w, b.Top + r * RowHeight, w,
							Math.Min(RowHeight, b.Bottom - b.Top - r * RowHeight));
						using (var cellPath = new GraphicsPath())
						{
							cellPath.AddRectangle(cell);
							canvas.FillPath(cellPath, rows[r][c].Brush);
							canvas.DrawPath(cellPath, Color.Gray, LineWidth / 2);
						}
						cell.Inflate(-0.5f, 0);
						DrawText(canvas, rows[r][c].Text, cell, false, null);
					}
				}
				canvas.DrawPath(path, Color.Black, LineWidth);
			}
		}
	}

	public class ContainerNode : DiagramNode
	{
		internal const float CaptionHeight = 5;

		internal ContainerNode(float x, float y, float width, float height) : base(x, y, width, height) { }

		internal override void Draw(ICanvas canvas)
		{
			RectangleF b = Bounds;
			using (GraphicsPath path = CreateOutline())
			using (var caption = new GraphicsPath())
			{
				canvas.FillPath(path, Brush);
				caption.AddRectangle(new RectangleF(b.X, b.Y, b.Width, Math.Min(CaptionHeight, b.Height)));
				canvas.FillPath(caption, new MindFusion.Drawing.SolidBrush(Color.FromArgb(60, Color.Black)));
				canvas.DrawPath(caption, Color.Black, LineWidth);
				canvas.DrawPath(path, Color.Black, LineWidth);
			}
		}
	}

	public class DiagramLink : DiagramItem
	{
		const float HeadLength = 3, HeadWidth = 2.4f;

		internal DiagramLink(DiagramNode origin, DiagramNode destination)
		{
			Origin = origin;
			Destination = destination;
			Brush = new MindFusion.Drawing.SolidBrush(Color.Black);
		}

		public DiagramNode Origin { get; private set; }
		public DiagramNode Destination { get; private set; }

		static PointF Center(RectangleF r)
		{
			return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		/// <summary>The link's ends, where the line between the node centres leaves each node.</summary>
		internal PointF[] GetEnds()
		{
			PointF from = Center(Origin.Bounds), to = Center(Destination.Bounds);
			using (GraphicsPath o = Origin.CreateOutline())
			using (GraphicsPath d = Destination.CreateOutline())
				return new[] { MindFusion.Geometry.Figures.Intersect(o, from, to), MindFusion.Geometry.Figures.Intersect(d, to, from) };
		}

		internal override RectangleF GetBounds()
		{
			PointF[] p = GetEnds();
			return RectangleF.FromLTRB(Math.Min(p[0].X, p[1].X), Math.Min(p[0].Y, p[1].Y),
				Math.Max(p[0].X, p[1].X), Math.Max(p[0].Y, p[1].Y));
		}

		internal override void Draw(ICanvas canvas)
		{
			PointF[] p = GetEnds();
			float dx = p[1].X - p[0].X, dy = p[1].Y - p[0].Y;
			float length = (float)Math.Sqrt(dx * dx + dy * dy);
			if (length < 0.01f)
				return;
			dx /= length;
			dy /= length;
			var baseCenter = new PointF(p[1].X - dx * HeadLength, p[1].Y - dy * HeadLength);
			using (var line = new GraphicsPath())
			using (var head = new GraphicsPath())
			{
				line.AddLine(p[0], baseCenter);
				canvas.DrawPath(line, Color.Black, LineWidth);
				head.AddPolygon(new[] { p[1],
					new PointF(baseCenter.X - dy * HeadWidth / 2, baseCenter.Y + dx * HeadWidth / 2),
					new PointF(baseCenter.X + dy * HeadWidth / 2, baseCenter.Y - dx * HeadWidth / 2) });
				canvas.FillPath(head, Brush);
				canvas.DrawPath(head, Color.Black, LineWidth);
			}
		}
	}
}
