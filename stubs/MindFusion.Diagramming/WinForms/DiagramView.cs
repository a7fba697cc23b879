// Part of the MindFusion.Diagramming stand-in: the WinForms control that shows a diagram,
// scrolls over it and zooms it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public class DiagramView : ScrollableControl
	{
		Diagram diagram;
		float zoomFactor = 100;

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

		float PixelsPerMm
		{
			get { return 96 / 25.4f * zoomFactor / 100; }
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
			GdiCanvas.MapDocument(e.Graphics, new RectangleF(visible.X, visible.Y, 0, 0), scale);
			diagram.Draw(new GdiCanvas(e.Graphics), new RectangleF(bounds.X, bounds.Y, visible.Right - bounds.X, visible.Bottom - bounds.Y));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}
	}
}
