// Part of the MindFusion.Diagramming stand-in: the WinForms control that shows a diagram,
// scrolls over it and zooms it, and lets the user select, move, resize and draw items, delete
// them and edit their text in place.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MindFusion.Diagramming
{
	/// <summary>What dragging in the view draws: nodes and links, tables, or links only.</summary>
	public enum Behavior
	{
		LinkShapes,
		DrawTables,
		DrawLinks,
		Designer
	}

	public enum ControlMouseAction
	{
		ForwardToControl
	}

	public enum DelKeyAction
	{
		None,
		DeleteSelectedItems
	}

	public enum MouseButtonActions
	{
		None,
		Cancel
	}

	/// <summary>AutoHandles: a node's handles work under the mouse; SelectedOnly: once it is selected.</summary>
	public enum ModificationStart
	{
		AutoHandles,
		SelectedOnly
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

	public partial class DiagramView : ScrollableControl
	{
		const float HandleSize = 2, MinimumSize = 3;
		enum Gesture { None, Move, Resize, DrawNode, DrawLink, Select, Create }
		// The clipboard of every view in the program: the copied items as XML.
		static System.Xml.Linq.XElement clipboard;

		Diagram diagram;
		float zoomFactor = 100;
		// The gesture under way: where it started, the node it started on and what it does.
		Gesture gesture;
		PointF start, current;
		DiagramNode startNode;
		int handle = -1;
		RectangleF startBounds;
		bool moved;
		InPlaceEditEventArgs edit;
		TextBox ownEditor;

		public DiagramView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			BackColor = Color.White;
			AutoScroll = true;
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

		/// <summary>A program's own mouse handling, used instead of Behavior while set.</summary>
		public MindFusion.Diagramming.WinForms.Behaviors.BehaviorBase CustomBehavior { get; set; }
		public bool AllowInplaceEdit { get; set; }
		public Font InplaceEditFont { get; set; }
		public DelKeyAction DelKeyAction { get; set; } = DelKeyAction.DeleteSelectedItems;
		public ModificationStart ModificationStart { get; set; }
		public MouseButtonActions RightButtonActions { get; set; }
		public MouseButtonActions MiddleButtonActions { get; set; }
		public HandlesStyle ControlHandlesStyle { get; set; }
		public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;
		/// <summary>Whether items' tooltips show; this stand-in's items have none.</summary>
		public bool ShowToolTips { get; set; }
		public ControlMouseAction ControlMouseAction { get; set; }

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

		/// <summary>Raised when the view scrolls.</summary>
		public event EventHandler ScrollChanged;

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			ScrollChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The document point shown at the view's top left.</summary>
		public float ScrollX
		{
			get { return ClientToDoc(Point.Empty).X; }
		}

		public float ScrollY
		{
			get { return ClientToDoc(Point.Empty).Y; }
		}

		public RectangleF ClientToDoc(Rectangle r)
		{
			PointF a = ClientToDoc(r.Location), b = ClientToDoc(new Point(r.Right, r.Bottom));
			return RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y);
		}

		public PointF ClientToDoc(Point p)
		{
			PointF o = Origin;
			return new PointF(o.X + (p.X - AutoScrollPosition.X) / PixelsPerMm, o.Y + (p.Y - AutoScrollPosition.Y) / PixelsPerMm);
		}

		public Point DocToClient(PointF p)
		{
			return DocToClient(new RectangleF(p, SizeF.Empty)).Location;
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
			Graphics g = e.Graphics;
			GdiCanvas.MapDocument(g, new RectangleF(visible.X, visible.Y, 0, 0), scale);
			var canvas = new GdiCanvas(g);
			g.SmoothingMode = SmoothingMode;
			diagram.Draw(canvas, new RectangleF(bounds.X, bounds.Y, visible.Right - bounds.X, visible.Bottom - bounds.Y));

			foreach (DiagramItem item in diagram.Selection.Items)
				DrawSelection(g, item);
			using (var pen = new Pen(Color.Black, 0) { DashStyle = DashStyle.Dash })
			{
				if (gesture == Gesture.DrawNode || gesture == Gesture.Select)
				{
					RectangleF r = Drawn;
					g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
				}
				if (gesture == Gesture.DrawLink)
					g.DrawLine(pen, startNode.Center, current);
			}
		}

		void DrawSelection(Graphics g, DiagramItem item)
		{
			var node = item as DiagramNode;
			if (node == null)
			{
				foreach (PointF p in ((DiagramLink)item).GetPoints())
					g.FillRectangle(Brushes.Black, p.X - HandleSize / 4, p.Y - HandleSize / 4, HandleSize / 2, HandleSize / 2);
				return;
			}
			RectangleF b = node.Bounds;
			HandlesStyle style = node.HandlesStyle;
			if (style == HandlesStyle.None)
				return;
			if (style == HandlesStyle.Custom)
			{
				node.DrawHandles(new CanvasGraphics(new GdiCanvas(g)), new HandlesVisualStyle(), new RenderOptions());
				return;
			}
			if (style != HandlesStyle.InvisibleMove)
				using (var tint = new SolidBrush(Color.FromArgb(40, SystemColors.Highlight)))
					g.FillRectangle(tint, b);
			if (style == HandlesStyle.HatchHandles)
				using (var hatch = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.Transparent))
				using (var frame = new Pen(hatch, HandleSize / 2))
					g.DrawRectangle(frame, b.X - HandleSize / 4, b.Y - HandleSize / 4, b.Width + HandleSize / 2, b.Height + HandleSize / 2);
			if (style == HandlesStyle.MoveOnly || style == HandlesStyle.InvisibleSquares)
				return;
			// Enabled handles are white; disabled ones show in their own brush, if at all.
			bool showDisabled = diagram.ShowDisabledHandles && style != HandlesStyle.InvisibleMove;
			using (var enabled = new SolidBrush(Color.White))
			using (System.Drawing.Brush disabled = diagram.DisabledHandlesStyle.HandleBrush.CreateGdiBrush(b) ?? new SolidBrush(Color.Gray))
			using (var outline = new Pen(Color.Black, 0))
			{
				for (int i = 0; i < 8; i++)
				{
					if (!node.HandleEnabled(i) && !showDisabled)
						continue;
					RectangleF h = HandleRect(b, i);
					g.FillRectangle(node.HandleEnabled(i) ? enabled : disabled, h);
					g.DrawRectangle(outline, h.X, h.Y, h.Width, h.Height);
				}
			}
		}

		RectangleF HandleRect(RectangleF b, int i)
		{
			return DiagramNode.HandleRect(b, i, diagram.AdjustmentHandlesSize);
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

		RectangleF Drawn
		{
			get
			{
				return RectangleF.FromLTRB(Math.Min(start.X, current.X), Math.Min(start.Y, current.Y),
					Math.Max(start.X, current.X), Math.Max(start.Y, current.Y));
			}
		}

		DiagramNode NodeAt(PointF p)
		{
			for (int i = diagram.Nodes.Count - 1; i >= 0; i--)
				if (!diagram.Nodes[i].Locked && diagram.Nodes[i].Visible && diagram.Nodes[i].HitTest(p))
					return diagram.Nodes[i];
			return null;
		}

		DiagramLink LinkAt(PointF p)
		{
			for (int i = diagram.Links.Count - 1; i >= 0; i--)
				if (!diagram.Links[i].Locked && diagram.Links[i].HitTest(p))
					return diagram.Links[i];
			return null;
		}

		void Select(DiagramItem item)
		{
			diagram.Selection.Items.Clear();
			if (item != null)
				diagram.Selection.Items.Add(item);
		}

		/// <summary>The resize handle at p of a node whose handles are active, or -1.</summary>
		int HandleAt(PointF p, out DiagramNode node)
		{
			var candidates = new System.Collections.Generic.List<DiagramNode>();
			foreach (DiagramItem item in diagram.Selection.Items)
				if (item is DiagramNode)
					candidates.Add((DiagramNode)item);
			DiagramNode hovered = ModificationStart == ModificationStart.AutoHandles ? NodeAt(p) : null;
			if (hovered != null)
				candidates.Add(hovered);
			foreach (DiagramNode candidate in candidates)
				for (int i = 0; i < 8; i++)
					if (candidate.HandleEnabled(i) && HandleRect(candidate.Bounds, i).Contains(p))
					{
						node = candidate;
						return i;
					}
			node = null;
			return -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
			EndEdit(true);
			PointF p = ClientToDoc(e.Location);
			if (e.Button == MouseButtons.Right)
			{
				if (gesture != Gesture.None && RightButtonActions == MouseButtonActions.Cancel)
					Cancel();
				DiagramNode clicked = NodeAt(p);
				if (clicked != null)
					diagram.RaiseNodeClicked(clicked, e.Button, p);
				return;
			}
			if (e.Button != MouseButtons.Left)
				return;
			start = current = p;
			moved = false;
			if (CustomBehavior != null)
			{
				// The second press of a double click only edits; it draws nothing.
				if (e.Clicks == 1)
					StartCustom(CustomBehavior.StartDraw(p), p);
				Capture = true;
				Invalidate();
				return;
			}
			DiagramNode node;
			handle = HandleAt(p, out node);
			startNode = handle >= 0 ? node : NodeAt(p);
			if (handle >= 0)
				gesture = Gesture.Resize;
			else if (startNode != null && ModifierKeys == Keys.Control)
			{
				startNode.Selected = !startNode.Selected;
				startNode = null;
				gesture = Gesture.None;
			}
			else if ((startNode as CompositeNode)?.ComponentAt(p) is Components.EditComponent)
			{
				// A click into a node's editable text edits it.
				var text = (Components.EditComponent)((CompositeNode)startNode).ComponentAt(p);
				Select(startNode);
				BeginEdit(text);
				diagram.FocusedComponent = text;
				gesture = Gesture.None;
			}
			else if (startNode != null)
			{
				bool drawsLinks = Behavior == Behavior.LinkShapes || Behavior == Behavior.DrawLinks || Behavior == Behavior.Designer;
				if (drawsLinks && !diagram.Selection.Items.Contains(startNode))
					gesture = Gesture.DrawLink;
				else
				{
					Select(startNode);
					gesture = (startNode.EnabledHandles & AdjustmentHandles.Move) != 0 ? Gesture.Move : Gesture.None;
				}
			}
			else if (LinkAt(p) != null)
			{
				Select(LinkAt(p));
				gesture = Gesture.None;
			}
			else
			{
				// Empty space: Ctrl, or a behavior that draws no nodes, drags a selection rectangle.
				Select(null);
				gesture = ModifierKeys == Keys.Control || Behavior == Behavior.DrawLinks || Behavior == Behavior.Designer ? Gesture.Select : Gesture.DrawNode;
			}
			if (startNode != null)
				startBounds = startNode.Bounds;
			Capture = true;
			Invalidate();
		}

		/// <summary>Runs what the custom behavior handed back: creating a node, changing it by a handle, or selecting.</summary>
		void StartCustom(InteractionState state, PointF p)
		{
			startNode = state.Item as DiagramNode;
			gesture = Gesture.None;
			if (state.Action == Action.Create && startNode != null && startNode.CanCreate(p, state))
			{
				diagram.Nodes.Add(startNode);
				startNode.BeginCreate(p);
				gesture = Gesture.Create;
			}
			else if (state.Action == Action.Modify && startNode != null && state.AdjustmentHandle != null && startNode.CanModify(p, state))
			{
				handle = state.AdjustmentHandle.Index;
				startBounds = startNode.Bounds;
				gesture = handle == 8 ? Gesture.Move : handle >= 0 && handle < 8 ? Gesture.Resize : Gesture.None;
			}
			else
				Select(diagram.GetNodeAt(p, 0));
		}

		static Cursor ToCursor(CursorHint hint)
		{
			switch (hint)
			{
				case CursorHint.Move: return Cursors.SizeAll;
				case CursorHint.Rotate: return Cursors.Hand;
				case CursorHint.ResizeDiagonal1: return Cursors.SizeNWSE;
				case CursorHint.ResizeDiagonal2: return Cursors.SizeNESW;
				case CursorHint.ResizeVertical: return Cursors.SizeNS;
				case CursorHint.ResizeHorizontal: return Cursors.SizeWE;
				default: return Cursors.Default;
			}
		}

		void Cancel()
		{
			if ((gesture == Gesture.Move || gesture == Gesture.Resize) && moved)
				startNode.Bounds = startBounds;
			gesture = Gesture.None;
			startNode = null;
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (gesture == Gesture.None)
			{
				bool startInteraction;
				if (CustomBehavior != null && e.Button == MouseButtons.None)
					Cursor = ToCursor(CustomBehavior.SetMouseCursor(ClientToDoc(e.Location), out startInteraction));
				return;
			}
			current = ClientToDoc(e.Location);
			float dx = current.X - start.X, dy = current.Y - start.Y;
			if (Math.Abs(dx) * PixelsPerMm > 2 || Math.Abs(dy) * PixelsPerMm > 2)
				moved = true;
			if (!moved)
				return;
			if (gesture == Gesture.Create)
				startNode.Bounds = Drawn;
			else if (gesture == Gesture.Move)
			{
				DirectionConstraint direction = startNode.Constraints.MoveDirection;
				startNode.Bounds = new RectangleF(startBounds.X + (direction == DirectionConstraint.Vertical ? 0 : dx),
					startBounds.Y + (direction == DirectionConstraint.Horizontal ? 0 : dy), startBounds.Width, startBounds.Height);
			}
			else if (gesture == Gesture.Resize)
				startNode.Bounds = Resize(startBounds, handle, dx, dy);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button != MouseButtons.Left)
				return;
			Capture = false;
			Gesture done = gesture;
			gesture = Gesture.None;
			if (done == Gesture.Create)
			{
				startNode.EndCreate(current);
				if (diagram.SelectAfterCreate)
					Select(startNode);
				diagram.RaiseNodeCreated(startNode);
			}
			else if (CustomBehavior != null)
			{
				if ((done == Gesture.Move || done == Gesture.Resize) && moved)
					diagram.RaiseNodeModified(startNode);
			}
			else if (!moved && startNode != null && done != Gesture.Resize)
			{
				Select(startNode);
				diagram.RaiseNodeClicked(startNode, e.Button, start);
				var table = startNode as TableNode;
				int column, row;
				if (table != null && !table.ScrollAt(start) && table.CellFromPoint(start, out row, out column))
					diagram.RaiseCellClicked(table, column, row);
			}
			else if (done == Gesture.DrawNode && Drawn.Width >= MinimumSize && Drawn.Height >= MinimumSize)
			{
				DiagramNode node = Behavior == Behavior.DrawTables ? (DiagramNode)new TableNode(diagram) : new ShapeNode(diagram);
				node.Bounds = Drawn;
				diagram.Nodes.Add(node);
				if (diagram.SelectAfterCreate)
					Select(node);
				diagram.RaiseNodeCreated(node);
			}
			else if ((done == Gesture.Move || done == Gesture.Resize) && moved)
				diagram.RaiseNodeModified(startNode);
			else if (done == Gesture.Select)
			{
				foreach (DiagramItem item in diagram.Items)
					if (!item.Locked && Drawn.Contains(item.GetBounds()))
						diagram.Selection.Items.Add(item);
			}
			else if (done == Gesture.DrawLink && moved)
			{
				DiagramNode target = NodeAt(current);
				if (target != null && diagram.CanLink(startNode, target))
				{
					var link = new DiagramLink(diagram, startNode, target)
					{
						OriginAnchor = startNode.NearestAnchor(true, start),
						DestinationAnchor = target.NearestAnchor(false, current)
					};
					if (!diagram.RaiseLinkCreating(link))
					{
						startNode = null;
						Invalidate();
						return;
					}
					diagram.Links.Add(link);
					if (diagram.SelectAfterCreate)
						Select(link);
					diagram.RaiseLinkCreated(link);
				}
			}
			startNode = null;
			Invalidate();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (!AllowInplaceEdit)
				return;
			PointF p = ClientToDoc(PointToClient(MousePosition));
			DiagramNode node = NodeAt(p);
			var table = node as TableNode;
			int row, column;
			if (table != null)
			{
				if (table.CellFromPoint(p, out row, out column))
					BeginEdit(table[column, row]);
				else
					BeginEdit(table);
			}
			else if (node is InplaceEditable)
				BeginEdit((InplaceEditable)node);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Delete && DelKeyAction == DelKeyAction.DeleteSelectedItems && edit == null)
				foreach (DiagramItem item in new System.Collections.Generic.List<DiagramItem>(diagram.Selection.Items))
					if (item.Parent == diagram && diagram.CanDelete(item))
						diagram.Items.Remove(item);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			e.Effect = e.Data.GetDataPresent(typeof(Shape)) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		/// <summary>A shape dropped from a ShapeListBox becomes a node of that shape at the drop point.</summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			var shape = e.Data.GetData(typeof(Shape)) as Shape;
			if (shape == null)
				return;
			PointF p = ClientToDoc(PointToClient(new Point(e.X, e.Y)));
			var node = new ShapeNode(diagram) { Shape = shape, Bounds = new RectangleF(p.X, p.Y, 20, 20) };
			diagram.Nodes.Add(node);
			if (diagram.SelectAfterCreate)
				Select(node);
			diagram.RaiseNodeCreated(node);
		}

		/// <summary>Scrolls the view so that the item shows.</summary>
		public void BringIntoView(DiagramItem item)
		{
			Rectangle r = DocToClient(item.GetBounds());
			if (ClientRectangle.Contains(r))
				return;
			Point scroll = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
			AutoScrollPosition = new Point(Math.Max(0, scroll.X + r.X - 10), Math.Max(0, scroll.Y + r.Y - 10));
			ScrollChanged?.Invoke(this, EventArgs.Empty);
			Invalidate();
		}

		/// <summary>Copies the selected nodes and the links between them to the clipboard.</summary>
		public void CopyToClipboard(bool persist)
		{
			// The persist argument is ignored. The XML goes into a static field that every view in
			// this process shares, so other programs cannot see it and it is lost when the program
			// exits. MindFusion's own view puts the copied items on the system clipboard instead.
			clipboard = Diagram.ToXml(diagram.Selection.Items);
		}

		/// <summary>Copies the selection to the clipboard, then removes it.</summary>
		public void CutToClipboard(bool persist)
		{
			CopyToClipboard(persist);
			while (diagram.Selection.Items.Count > 0)
				diagram.Items.Remove(diagram.Selection.Items[0]);
		}

		/// <summary>Adds copies of the clipboard's items moved by dx, dy, and selects them.</summary>
		public void PasteFromClipboard(float dx, float dy, bool unconnectedLinks)
		{
			if (clipboard != null)
				diagram.Paste(clipboard, dx, dy);
		}

		/// <summary>Starts editing the item in place, with the handler's control or a text box.</summary>
		public void BeginEdit(InplaceEditable item)
		{
			EndEdit(true);
			edit = new InPlaceEditEventArgs(item);
			CreateEditControl?.Invoke(this, edit);
			if (edit.EditControl == null)
			{
				ownEditor = new TextBox { Multiline = true, AcceptsReturn = true, Text = item.GetTextToEdit(),
					Bounds = DocToClient(item.GetEditRect(item as DiagramItem, PointF.Empty)) };
				if (InplaceEditFont != null)
					ownEditor.Font = InplaceEditFont;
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
			if (ended.Item is Components.EditComponent)
				diagram.FocusedComponent = null;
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
