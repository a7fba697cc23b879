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

		/// <summary>A locked item cannot be selected, moved or edited.</summary>
		public bool Locked { get; set; }

		internal abstract RectangleF GetBounds();
		internal abstract void Draw(ICanvas canvas);

		internal virtual bool HitTest(PointF p)
		{
			return GetBounds().Contains(p);
		}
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

		internal override bool HitTest(PointF p)
		{
			using (GraphicsPath path = CreateOutline())
				return path.IsVisible(p);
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
			StringFormat format = Parent != null ? Parent.TextFormat : Diagram.CenteredText;
			foreach (TextRun run in TextLayout.Layout(s, styled, Font, TextColor, rect, outline, format))
				canvas.DrawText(run);
		}
	}

	public class ShapeNode : DiagramNode
	{
		Shape shape = Shape.Rectangle;
		bool polygonalTextLayout, enableStyledText;

		internal ShapeNode(float x, float y, float width, float height) : base(x, y, width, height) { }

		/// <summary>A node for the diagram, added to it later.</summary>
		public ShapeNode(Diagram diagram) : this(0, 0, 20, 20) { }

		/// <summary>A transparent node shows only its text: no fill, frame or shadow.</summary>
		public bool Transparent { get; set; }

		internal override void DrawShadow(ICanvas canvas)
		{
			if (!Transparent)
				base.DrawShadow(canvas);
		}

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
				if (!Transparent)
				{
					canvas.FillPath(path, Brush);
					canvas.DrawPath(path, Color.Black, LineWidth);
				}
				RectangleF r = Bounds;
				r.Inflate(-1, -1);
				DrawText(canvas, Text, r, enableStyledText, polygonalTextLayout ? path : null);
			}
		}
	}

	public enum ColumnStyle
	{
		FixedWidth,
		AutoWidth
	}

	public enum CellFrameStyle
	{
		Simple,
		Raised
	}

	public class TableNodeStyle
	{
		public MindFusion.Drawing.Brush Brush { get; set; }
	}

	/// <summary>Something the view can edit in place: its area, and its text before and after.</summary>
	public interface InplaceEditable
	{
		RectangleF GetEditRect(DiagramItem diagramItem, PointF mousePosition);
		string GetTextToEdit();
		void SetEditedText(string newText);
	}

	public class TableNode : DiagramNode
	{
		public class Cell : InplaceEditable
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

			/// <summary>The cell's rectangle in document units; the arguments are not needed.</summary>
			public RectangleF GetEditRect(DiagramItem diagramItem, PointF mousePosition)
			{
				int column, row;
				Table.Find(this, out column, out row);
				return Table.GetCellRect(column, row);
			}

			public string GetTextToEdit()
			{
				return Text;
			}

			public void SetEditedText(string newText)
			{
				Text = newText;
			}
		}

		public class Column
		{
			internal TableNode Table;
			float width;
			ColumnStyle style;

			public float Width
			{
				get { return width; }
				set { width = value; Table.Repaint(); }
			}

			/// <summary>AutoWidth columns share the table's width that fixed columns leave.</summary>
			public ColumnStyle ColumnStyle
			{
				get { return style; }
				set { style = value; Table.Repaint(); }
			}
		}

		readonly List<Cell[]> rows = new List<Cell[]>();
		readonly List<Column> columns = new List<Column>();

		internal TableNode(float x, float y, float width, float height, int columnCount, int rowCount)
			: base(x, y, width, height)
		{
			for (int c = 0; c < columnCount; c++)
				columns.Add(new Column { Table = this, Width = ColumnWidth });
			for (int i = 0; i < rowCount; i++)
				rows.Add(NewRow());
		}

		Cell[] NewRow()
		{
			var row = new Cell[columns.Count];
			for (int c = 0; c < columns.Count; c++)
				row[c] = new Cell { Table = this };
			return row;
		}

		/// <summary>The cell in that column and row.</summary>
		public Cell this[int column, int row]
		{
			get { return rows[row][column]; }
		}

		public IList<Column> Columns
		{
			get { return columns.AsReadOnly(); }
		}

		public float RowHeight { get; set; } = 6;

		/// <summary>The width of every fixed column.</summary>
		public float ColumnWidth
		{
			get { return columnWidth; }
			set
			{
				columnWidth = value;
				foreach (Column c in columns)
					c.Width = value;
			}
		}
		float columnWidth = 18;

		/// <summary>Shows a scroll strip when the rows do not fit; its arrows scroll by a row.</summary>
		public bool Scrollable { get; set; }

		/// <summary>The first row shown.</summary>
		public int TopRow
		{
			get { return topRow; }
			set { topRow = Math.Max(0, Math.Min(rows.Count - 1, value)); Repaint(); }
		}
		int topRow;

		bool ShowsScrollStrip
		{
			get { return Scrollable && rows.Count * RowHeight > Bounds.Height; }
		}

		float[] ColumnLefts()
		{
			RectangleF b = Bounds;
			float width = b.Width - (ShowsScrollStrip ? ScrollStripWidth : 0);
			float fixedWidth = 0;
			int auto = 0;
			foreach (Column c in columns)
			{
				if (c.ColumnStyle == ColumnStyle.AutoWidth)
					auto++;
				else
					fixedWidth += c.Width;
			}
			float autoWidth = auto > 0 ? Math.Max(0, width - fixedWidth) / auto : 0;
			var lefts = new float[columns.Count + 1];
			lefts[0] = b.Left;
			for (int c = 0; c < columns.Count; c++)
				lefts[c + 1] = lefts[c] + (columns[c].ColumnStyle == ColumnStyle.AutoWidth ? autoWidth : columns[c].Width);
			return lefts;
		}

		const float ScrollStripWidth = 4;

		internal RectangleF GetCellRect(int column, int row)
		{
			float[] lefts = ColumnLefts();
			return new RectangleF(lefts[column], Bounds.Top + (row - topRow) * RowHeight, lefts[column + 1] - lefts[column], RowHeight);
		}

		void Find(Cell cell, out int column, out int row)
		{
			for (row = 0; row < rows.Count; row++)
				for (column = 0; column < columns.Count; column++)
					if (rows[row][column] == cell)
						return;
			column = row = -1;
		}

		/// <summary>The column and row of the shown cell at the point; false where there is none.</summary>
		internal bool CellFromPoint(PointF p, out int column, out int row)
		{
			float[] lefts = ColumnLefts();
			row = topRow + (int)Math.Floor((p.Y - Bounds.Top) / RowHeight);
			for (column = 0; column < columns.Count; column++)
				if (p.X >= lefts[column] && p.X < lefts[column + 1] && p.X < Bounds.Right)
					return row >= topRow && row < rows.Count && GetCellRect(column, row).Bottom <= Bounds.Bottom + RowHeight / 2;
			return false;
		}

		/// <summary>Scrolls when the point is on an arrow of the scroll strip; tells whether it was.</summary>
		internal bool ScrollAt(PointF p)
		{
			RectangleF b = Bounds;
			if (!ShowsScrollStrip || p.X < b.Right - ScrollStripWidth)
				return false;
			TopRow += p.Y < b.Top + b.Height / 2 ? -1 : 1;
			return true;
		}

		internal override void Draw(ICanvas canvas)
		{
			RectangleF b = Bounds;
			bool raised = Parent != null && Parent.CellFrameStyle == CellFrameStyle.Raised;
			using (GraphicsPath path = CreateOutline())
			{
				canvas.FillPath(path, Brush);
				for (int r = topRow; r < rows.Count; r++)
				{
					for (int c = 0; c < columns.Count; c++)
					{
						RectangleF cell = RectangleF.Intersect(GetCellRect(c, r), b);
						if (cell.Height < RowHeight / 2 || cell.Width <= 0)
							continue;
						using (var cellPath = new GraphicsPath())
						{
							cellPath.AddRectangle(cell);
							canvas.FillPath(cellPath, rows[r][c].Brush);
							canvas.DrawPath(cellPath, raised ? Color.DarkGray : Color.Gray, LineWidth / 2);
						}
						if (raised)
						{
							using (var light = new GraphicsPath())
							{
								light.AddLines(new[] { new PointF(cell.Left + 0.3f, cell.Bottom - 0.3f),
									new PointF(cell.Left + 0.3f, cell.Top + 0.3f), new PointF(cell.Right - 0.3f, cell.Top + 0.3f) });
								canvas.DrawPath(light, Color.White, LineWidth);
							}
						}
						cell.Inflate(-0.5f, 0);
						DrawText(canvas, rows[r][c].Text, cell, false, null);
					}
				}
				if (ShowsScrollStrip)
				{
					float x = b.Right - ScrollStripWidth / 2, h = ScrollStripWidth / 2;
					using (var arrows = new GraphicsPath())
					{
						arrows.AddPolygon(new[] { new PointF(x, b.Top + 1), new PointF(x + h, b.Top + 1 + h), new PointF(x - h, b.Top + 1 + h) });
						arrows.AddPolygon(new[] { new PointF(x, b.Bottom - 1), new PointF(x + h, b.Bottom - 1 - h), new PointF(x - h, b.Bottom - 1 - h) });
						canvas.FillPath(arrows, new MindFusion.Drawing.SolidBrush(Color.DimGray));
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
