// Part of the MindFusion.Diagramming stand-in: the WinForms control that shows a diagram,
// scrolls over it and zooms it, and lets the user select, move, resize and draw items and
// edit their text in place.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MindFusion.Diagramming
{
	/// <summary>What dragging on an empty part of the view draws.</summary>
	public enum Behavior
	{
		LinkShapes,
		DrawTables
	}
}

namespace MindFusion.Diagramming.WinForms
{
	public class InPlaceEditEventArgs : EventArgs
	{
		public InPlaceEditEventArgs(InplaceEditable item)
		{
			Item = item;
		}

		public InplaceEditable Item { get; private set; }

		/// <summary>The control that edits the item; the view shows a text box when none is given.</summary>
		public Control EditControl { get; set; }
	}

	public class DiagramView : ScrollableControl
	{
		const float HandleSize = 2, MinimumSize = 3;

		Diagram diagram;
		float zoomFactor = 100;
		DiagramNode selected;
		// The gesture under way: the point it started at, and the handle or the node dragged.
		PointF start;
		int handle = -1;
		RectangleF startBounds, drawn;
		bool dragging, drawing, moved;
		InPlaceEditEventArgs edit;
		TextBox ownEditor;

		public DiagramView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			BackColor = Color.White;
			Diagram = new Diagram();
		}

		/// <summary>The diagram shown; a view creates its own until one is assigned.</summary>
		public Diagram Diagram
		{
			get { return diagram; }
			set
			{
				if (diagram != null)
					diagram.Changed -= OnDiagramChanged;
				diagram = value ?? new Diagram();
				diagram.Changed += OnDiagramChanged;
				OnDiagramChanged(this, EventArgs.Empty);
			}
		}

		public Behavior Behavior { get; set; }

		public bool ShowScrollbars
		{
			get { return AutoScroll; }
			set { AutoScroll = value; UpdateScrollSize(); }
		}

		/// <summary>The zoom in percent, kept between 10 and 1000.</summary>
		public float ZoomFactor
		{
			get { return zoomFactor; }
			set { zoomFactor = Math.Max(10, Math.Min(1000, value)); OnDiagramChanged(this, EventArgs.Empty); }
		}

		/// <summary>Raised when in-place editing starts; the handler may hand in its own editor.</summary>
		public event EventHandler<InPlaceEditEventArgs> CreateEditControl;
		/// <summary>Raised when in-place editing ends.</summary>
		public event EventHandler<InPlaceEditEventArgs> DestroyEditControl;

		float PixelsPerMm
		{
			get { return 96 / 25.4f * zoomFactor / 100; }
		}

		/// <summary>The document point shown at the client area's top left when not scrolled.</summary>
		PointF Origin
		{
			get { RectangleF b = diagram.GetContentBounds(); return new PointF(b.X, b.Y); }
		}

		public PointF ClientToDoc(Point p)
		{
			PointF o = Origin;
			return new PointF(o.X + (p.X - AutoScrollPosition.X) / PixelsPerMm, o.Y + (p.Y - AutoScrollPosition.Y) / PixelsPerMm);
		}

		public Rectangle DocToClient(RectangleF r)
		{
			PointF o = Origin;
			float s = PixelsPerMm;
			return Rectangle.Round(new RectangleF((r.X - o.X) * s + AutoScrollPosition.X, (r.Y - o.Y) * s + AutoScrollPosition.Y,
				r.Width * s, r.Height * s));
		}

		void OnDiagramChanged(object sender, EventArgs e)
		{
			if (selected != null && selected.Parent != diagram)
				selected = null;
			UpdateScrollSize();
			Invalidate();
		}

		void UpdateScrollSize()
		{
			if (diagram == null)
				return;
			RectangleF bounds = diagram.GetContentBounds();
			AutoScrollMinSize = AutoScroll
				? new Size((int)(bounds.Width * PixelsPerMm), (int)(bounds.Height * PixelsPerMm))
				: Size.Empty;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			RectangleF bounds = diagram.GetContentBounds();
			float scale = PixelsPerMm;
			// The whole client area shows the diagram from the content's top left, scrolled.
			var visible = new RectangleF(bounds.X - AutoScrollPosition.X / scale, bounds.Y - AutoScrollPosition.Y / scale,
				Math.Max(bounds.Width, ClientSize.Width / scale), Math.Max(bounds.Height, ClientSize.Height / scale));
			GdiCanvas.MapDocument(e.Graphics, new RectangleF(visible.X, visible.Y, 0, 0), scale);
			diagram.Draw(new GdiCanvas(e.Graphics), new RectangleF(bounds.X, bounds.Y, visible.Right - bounds.X, visible.Bottom - bounds.Y));

			using (var pen = new Pen(Color.Black, 0) { DashStyle = DashStyle.Dash })
			{
				if (drawing)
					e.Graphics.DrawRectangle(pen, drawn.X, drawn.Y, drawn.Width, drawn.Height);
				if (selected != null)
				{
					RectangleF b = selected.Bounds;
					e.Graphics.DrawRectangle(pen, b.X, b.Y, b.Width, b.Height);
					for (int i = 0; i < 8; i++)
					{
						RectangleF h = HandleRect(b, i);
						e.Graphics.FillRectangle(Brushes.White, h);
						e.Graphics.DrawRectangle(Pens.Black, h.X, h.Y, h.Width, h.Height);
					}
				}
			}
		}

		/// <summary>Handle i of bounds: 0-3 the corners clockwise from top left, 4-7 the sides' middles.</summary>
		static RectangleF HandleRect(RectangleF b, int i)
		{
			float[] xs = { b.Left, b.Right, b.Right, b.Left, b.Left + b.Width / 2, b.Right, b.Left + b.Width / 2, b.Left };
			float[] ys = { b.Top, b.Top, b.Bottom, b.Bottom, b.Top, b.Top + b.Height / 2, b.Bottom, b.Top + b.Height / 2 };
			return new RectangleF(xs[i] - HandleSize / 2, ys[i] - HandleSize / 2, HandleSize, HandleSize);
		}

		static RectangleF Resize(RectangleF b, int i, float dx, float dy)
		{
			float l = b.Left, t = b.Top, r = b.Right, bottom = b.Bottom;
			if (i == 0 || i == 3 || i == 7) l = Math.Min(l + dx, r - MinimumSize);
			if (i == 1 || i == 2 || i == 5) r = Math.Max(r + dx, l + MinimumSize);
			if (i == 0 || i == 1 || i == 4) t = Math.Min(t + dy, bottom - MinimumSize);
			if (i == 2 || i == 3 || i == 6) bottom = Math.Max(bottom + dy, t + MinimumSize);
			return RectangleF.FromLTRB(l, t, r, bottom);
		}

		DiagramNode NodeAt(PointF p)
		{
			for (int i = diagram.Nodes.Count - 1; i >= 0; i--)
				if (!diagram.Nodes[i].Locked && diagram.Nodes[i].HitTest(p))
					return diagram.Nodes[i];
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
			EndEdit(true);
			if (e.Button != MouseButtons.Left)
				return;
			start = ClientToDoc(e.Location);
			moved = false;
			handle = -1;
			if (selected != null)
				for (int i = 0; i < 8 && handle < 0; i++)
					if (HandleRect(selected.Bounds, i).Contains(start))
						handle = i;
			if (handle < 0)
				selected = NodeAt(start);
			if (selected != null)
			{
				startBounds = selected.Bounds;
				dragging = true;
			}
			else
			{
				drawing = Behavior == Behavior.DrawTables;
				drawn = new RectangleF(start, SizeF.Empty);
			}
			Capture = true;
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			PointF p = ClientToDoc(e.Location);
			float dx = p.X - start.X, dy = p.Y - start.Y;
			if (Math.Abs(dx) * PixelsPerMm > 2 || Math.Abs(dy) * PixelsPerMm > 2)
				moved = true;
			if (dragging && moved)
			{
				selected.Bounds = handle >= 0 ? Resize(startBounds, handle, dx, dy)
					: new RectangleF(startBounds.X + dx, startBounds.Y + dy, startBounds.Width, startBounds.Height);
			}
			else if (drawing)
			{
				drawn = RectangleF.FromLTRB(Math.Min(start.X, p.X), Math.Min(start.Y, p.Y), Math.Max(start.X, p.X), Math.Max(start.Y, p.Y));
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Capture = false;
			if (dragging && !moved && handle < 0)
				Clicked(selected, start);
			if (drawing && drawn.Width >= MinimumSize && drawn.Height >= MinimumSize)
			{
				TableNode table = diagram.CreateTable(drawn);
				diagram.Nodes.Add(table);
				selected = table;
				diagram.RaiseNodeCreated(table);
			}
			dragging = drawing = false;
			Invalidate();
		}

		void Clicked(DiagramNode node, PointF p)
		{
			var table = node as TableNode;
			int column, row;
			if (table != null && !table.ScrollAt(p) && table.CellFromPoint(p, out column, out row))
				diagram.RaiseCellClicked(table, column, row);
		}

		/// <summary>Starts editing the item in place, with the handler's control or a text box.</summary>
		public void BeginEdit(InplaceEditable item)
		{
			EndEdit(true);
			edit = new InPlaceEditEventArgs(item);
			CreateEditControl?.Invoke(this, edit);
			if (edit.EditControl == null)
			{
				ownEditor = new TextBox { Multiline = true, Text = item.GetTextToEdit(),
					Bounds = DocToClient(item.GetEditRect(item as DiagramItem, PointF.Empty)) };
				Controls.Add(ownEditor);
				edit.EditControl = ownEditor;
			}
			edit.EditControl.KeyDown += OnEditorKeyDown;
			edit.EditControl.LostFocus += OnEditorLostFocus;
			edit.EditControl.Focus();
		}

		/// <summary>Ends in-place editing; with accept, the view's own text box writes its text to the item.</summary>
		public void EndEdit(bool accept)
		{
			if (edit == null)
				return;
			InPlaceEditEventArgs ended = edit;
			edit = null;
			ended.EditControl.KeyDown -= OnEditorKeyDown;
			ended.EditControl.LostFocus -= OnEditorLostFocus;
			if (ownEditor != null)
			{
				if (accept)
					ended.Item.SetEditedText(ownEditor.Text);
				Controls.Remove(ownEditor);
				ownEditor.Dispose();
				ownEditor = null;
			}
			DestroyEditControl?.Invoke(this, ended);
			Invalidate();
		}

		void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			bool enter = e.KeyCode == Keys.Enter && !(sender is TextBox && e.Shift);
			if (enter || e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				EndEdit(enter);
				Focus();
			}
		}

		void OnEditorLostFocus(object sender, EventArgs e)
		{
			var control = (Control)sender;
			// A combo box's own list takes the focus while it is dropped down.
			if (!(control is ComboBox && ((ComboBox)control).DroppedDown))
				EndEdit(true);
		}
	}
}
