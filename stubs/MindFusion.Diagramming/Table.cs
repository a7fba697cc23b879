// Part of the MindFusion.Diagramming stand-in: table nodes, a caption over rows of cells.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming
{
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
		/// <summary>Added to the style of the table's font.</summary>
		public FontStyle FontStyle { get; set; }
	}

	/// <summary>Something the view can edit in place: its area, and its text before and after.</summary>
	public interface InplaceEditable
	{
		RectangleF GetEditRect(DiagramItem diagramItem, PointF mousePosition);
		string GetTextToEdit();
		void SetEditedText(string newText);
	}

	public partial class TableNode : DiagramNode, InplaceEditable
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

		const float ScrollStripWidth = 4;
		readonly List<Cell[]> rows = new List<Cell[]>();
		readonly List<Column> columns = new List<Column>();
		float columnWidth = 18, rowHeight;
		string caption;
		int topRow;

		/// <summary>A table with the diagram's table defaults, added to it later.</summary>
		public TableNode(Diagram diagram) : base(0, 0, 30, 20)
		{
			rowHeight = diagram.TableRowHeight;
			caption = diagram.TableCaption;
			CaptionHeight = diagram.TableCaptionHeight;
			Scrollable = diagram.TablesScrollable;
			if (diagram.TableNodeStyle.Brush != null)
				Brush = diagram.TableNodeStyle.Brush;
			for (int c = 0; c < diagram.TableColumnCount; c++)
				columns.Add(new Column { Table = this, Width = columnWidth });
			for (int i = 0; i < diagram.TableRowCount; i++)
				rows.Add(NewRow());
		}

		/// <summary>A copy of the table, not in any diagram.</summary>
		public TableNode(TableNode prototype) : this(null, null)
		{
			FromXml(prototype.ToXml(null));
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

		public string Caption
		{
			get { return caption; }
			set { caption = value ?? ""; Repaint(); }
		}

		internal float CaptionHeight { get; set; }

		public TableNodeStyle Style { get; set; } = new TableNodeStyle();

		public IList<Column> Columns
		{
			get { return columns.AsReadOnly(); }
		}

		public int RowCount
		{
			get { return rows.Count; }
		}

		public float RowHeight
		{
			get { return rowHeight; }
			set { rowHeight = value; Repaint(); }
		}

		/// <summary>Inserts an empty row before index; RowCount appends it.</summary>
		public void InsertRow(int index)
		{
			rows.Insert(index, NewRow());
			Repaint();
		}

		public void DeleteRow(int index)
		{
			rows.RemoveAt(index);
			topRow = Math.Min(topRow, Math.Max(0, rows.Count - 1));
			Repaint();
		}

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

		/// <summary>Shows a scroll strip when the rows do not fit; its arrows scroll by a row.</summary>
		public bool Scrollable { get; set; }

		/// <summary>The first row shown.</summary>
		public int TopRow
		{
			get { return topRow; }
			set { topRow = Math.Max(0, Math.Min(rows.Count - 1, value)); Repaint(); }
		}

		bool ShowsScrollStrip
		{
			get { return Scrollable && CaptionHeight + rows.Count * rowHeight > Bounds.Height; }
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

		internal RectangleF GetCellRect(int column, int row)
		{
			float[] lefts = ColumnLefts();
			return new RectangleF(lefts[column], Bounds.Top + CaptionHeight + (row - topRow) * rowHeight,
				lefts[column + 1] - lefts[column], rowHeight);
		}

		void Find(Cell cell, out int column, out int row)
		{
			for (row = 0; row < rows.Count; row++)
				for (column = 0; column < columns.Count; column++)
					if (rows[row][column] == cell)
						return;
			column = row = -1;
		}

		/// <summary>
		/// The row and column of the shown cell at the point; false, with a negative row, where
		/// there is none (as on the caption).
		/// </summary>
		public bool CellFromPoint(PointF point, out int row, out int column)
		{
			float[] lefts = ColumnLefts();
			float y = point.Y - Bounds.Top - CaptionHeight;
			row = y < 0 ? -1 : topRow + (int)Math.Floor(y / rowHeight);
			for (column = 0; column < columns.Count; column++)
				if (point.X >= lefts[column] && point.X < lefts[column + 1] && point.X < Bounds.Right)
					break;
			if (row >= rows.Count || column == columns.Count || point.Y > Bounds.Bottom)
				row = -1;
			return row >= 0;
		}

		/// <summary>Scrolls when the point is on an arrow of the scroll strip; tells whether it was.</summary>
		internal bool ScrollAt(PointF p)
		{
			RectangleF b = Bounds;
			if (!ShowsScrollStrip || p.X < b.Right - ScrollStripWidth || p.Y < b.Top + CaptionHeight)
				return false;
			TopRow += p.Y < b.Top + CaptionHeight + (b.Height - CaptionHeight) / 2 ? -1 : 1;
			return true;
		}

		RectangleF CaptionRect
		{
			get { RectangleF b = Bounds; return new RectangleF(b.X, b.Y, b.Width, Math.Min(CaptionHeight, b.Height)); }
		}

		public RectangleF GetEditRect(DiagramItem diagramItem, PointF mousePosition)
		{
			return CaptionRect;
		}

		public string GetTextToEdit()
		{
			return Caption;
		}

		public void SetEditedText(string newText)
		{
			Caption = newText;
		}

		internal override void Draw(ICanvas canvas)
		{
			RectangleF b = Bounds;
			bool raised = Parent != null && Parent.CellFrameStyle == CellFrameStyle.Raised;
			FontStyle style = Style != null ? Style.FontStyle : FontStyle.Regular;
			using (GraphicsPath path = CreateOutline())
			{
				canvas.FillPath(path, Brush);
				if (CaptionHeight > 0)
				{
					using (var bar = new GraphicsPath())
					{
						bar.AddRectangle(CaptionRect);
						canvas.FillPath(bar, new MindFusion.Drawing.SolidBrush(Color.FromArgb(40, Color.Black)));
						canvas.DrawPath(bar, LineColor, LineWidth / 2);
					}
					DrawText(canvas, caption, CaptionRect, false, null, Diagram.CenteredText, style | FontStyle.Bold);
				}
				for (int r = topRow; r < rows.Count; r++)
				{
					for (int c = 0; c < columns.Count; c++)
					{
						RectangleF cell = RectangleF.Intersect(GetCellRect(c, r), b);
						if (cell.Height < rowHeight / 2 || cell.Width <= 0)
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
								canvas.DrawPath(light, Color.White, 0.2f);
							}
						}
						cell.Inflate(-0.5f, 0);
						DrawText(canvas, rows[r][c].Text, cell, false, null, null, style);
					}
				}
				if (ShowsScrollStrip)
				{
					float x = b.Right - ScrollStripWidth / 2, h = ScrollStripWidth / 2, top = b.Top + CaptionHeight;
					using (var arrows = new GraphicsPath())
					{
						arrows.AddPolygon(new[] { new PointF(x, top + 1), new PointF(x + h, top + 1 + h), new PointF(x - h, top + 1 + h) });
						arrows.AddPolygon(new[] { new PointF(x, b.Bottom - 1), new PointF(x + h, b.Bottom - 1 - h), new PointF(x - h, b.Bottom - 1 - h) });
						canvas.FillPath(arrows, new MindFusion.Drawing.SolidBrush(Color.DimGray));
					}
				}
				canvas.DrawPath(path, LineColor, LineWidth);
			}
		}
	}
}
