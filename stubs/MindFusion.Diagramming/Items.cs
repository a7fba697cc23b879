// Part of the MindFusion.Diagramming stand-in: the diagram's items and how each draws itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming
{
	/// <summary>A node's handles: the corners from top left clockwise, the sides' middles from the top clockwise, and moving.</summary>
	[Flags]
	public enum AdjustmentHandles
	{
		None = 0,
		ResizeTopLeft = 1,
		ResizeTopRight = 2,
		ResizeBottomRight = 4,
		ResizeBottomLeft = 8,
		ResizeTopCenter = 16,
		ResizeMiddleRight = 32,
		ResizeBottomCenter = 64,
		ResizeMiddleLeft = 128,
		Move = 256,
		Resize = 255,
		All = Resize | Move
	}

	public enum DirectionConstraint
	{
		None,
		Horizontal,
		Vertical
	}

	/// <summary>Limits on how the user may change a node.</summary>
	public class NodeConstraints
	{
		public DirectionConstraint MoveDirection { get; set; }
	}

	public enum AttachToNode
	{
		TopLeft
	}

	public abstract partial class DiagramItem
	{
		/// <summary>The diagram the item belongs to; null while it is in none.</summary>
		public Diagram Parent { get; internal set; }
		string text = "";
		Font font;
		Color textColor = Color.Black;
		MindFusion.Drawing.Brush brush;
		MindFusion.Drawing.Pen pen;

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

		/// <summary>The pen of the item's lines; a thin black one until one is set.</summary>
		public MindFusion.Drawing.Pen Pen
		{
			get { return pen; }
			set { pen = value; Repaint(); }
		}

		/// <summary>Any object the program keeps with the item; saved with it when serializable.</summary>
		public object Tag { get; set; }

		/// <summary>A hidden item is neither drawn nor found by the mouse.</summary>
		public bool Visible { get; set; } = true;

		/// <summary>Brings the item in front of all others.</summary>
		public void ZTop()
		{
			if (Parent == null)
				return;
			Parent.Items.MoveToEnd(this);
			if (this is DiagramNode)
				Parent.Nodes.MoveToEnd((DiagramNode)this);
			Parent.Invalidate(false);
		}

		/// <summary>A locked item cannot be selected, moved or edited.</summary>
		public bool Locked { get; set; }

		/// <summary>Whether the item is in its diagram's selection; setting it adds it there or takes it out.</summary>
		public bool Selected
		{
			get { return Parent != null && Parent.Selection.Items.Contains(this); }
			set
			{
				if (Parent == null || value == Selected)
					return;
				if (value)
					Parent.Selection.Items.Add(this);
				else
					Parent.Selection.Items.Remove(this);
			}
		}

		internal Color LineColor
		{
			get { return pen != null ? pen.Color : Color.Black; }
		}

		internal float LineWidth
		{
			get { return pen != null ? pen.Width : 0.2f; }
		}

		internal abstract RectangleF GetBounds();
		internal abstract void Draw(ICanvas canvas);
		internal virtual void DrawShadow(ICanvas canvas) { }

		internal virtual bool HitTest(PointF p)
		{
			return GetBounds().Contains(p);
		}

		protected void Repaint()
		{
			Parent?.Invalidate(true);
		}
	}

	/// <summary>Nodes attached to a main node, which move with it.</summary>
	public class Group
	{
		internal readonly DiagramNode MainItem;
		internal readonly List<DiagramNode> Attached = new List<DiagramNode>();

		internal Group(DiagramNode mainItem)
		{
			MainItem = mainItem;
		}

		public void Detach(DiagramNode node)
		{
			Attached.Remove(node);
		}

		/// <summary>Attaches the node, to follow the main node; corner 0-3 from top left clockwise.</summary>
		public bool AttachToCorner(DiagramNode node, int corner)
		{
			node.AttachTo(MainItem, AttachToNode.TopLeft);
			return true;
		}
	}

	public abstract partial class DiagramNode : DiagramItem
	{
		RectangleF bounds;
		MindFusion.Drawing.Brush shadowBrush;
		bool shadowBrushSet;

		protected DiagramNode(float x, float y, float width, float height)
		{
			bounds = new RectangleF(x, y, width, height);
			Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(220, 230, 250));
			EnabledHandles = AdjustmentHandles.All;
		}

		/// <summary>Moving a node moves the nodes attached to it.</summary>
		public RectangleF Bounds
		{
			get { return bounds; }
			set
			{
				float dx = value.X - bounds.X, dy = value.Y - bounds.Y;
				PointF center = Center;
				bounds = value;
				Parent?.NodeMoved(this, Center.X - center.X, Center.Y - center.Y);
				if (SubordinateGroup != null && (dx != 0 || dy != 0))
					foreach (DiagramNode node in SubordinateGroup.Attached.ToArray())
						node.Bounds = new RectangleF(node.bounds.X + dx, node.bounds.Y + dy, node.bounds.Width, node.bounds.Height);
				Repaint();
			}
		}

		/// <summary>The brush of the node's shadow, the diagram style's until set; null draws none.</summary>
		public MindFusion.Drawing.Brush ShadowBrush
		{
			get { return shadowBrushSet ? shadowBrush : Parent?.DiagramStyle.ShadowBrush; }
			set { shadowBrush = value; shadowBrushSet = true; Repaint(); }
		}

		public AnchorPattern AnchorPattern { get; set; }

		/// <summary>Which of the move and resize handles the user may drag.</summary>
		public AdjustmentHandles EnabledHandles { get; set; }

		/// <summary>Whether resize handle i (0-7, as AdjustmentHandles orders them) is enabled; a node
		/// whose HandlesStyle is None has no handles.</summary>
		internal bool HandleEnabled(int i)
		{
			return HandlesStyle != HandlesStyle.None && (EnabledHandles & (AdjustmentHandles)(1 << i)) != 0;
		}

		public NodeConstraints Constraints { get; } = new NodeConstraints();

		/// <summary>Whether links may end here.</summary>
		public bool AllowIncomingLinks { get; set; } = true;
		/// <summary>Whether links may start here.</summary>
		public bool AllowOutgoingLinks { get; set; } = true;

		/// <summary>The links that start at this node.</summary>
		public DiagramLinkCollection OutgoingLinks
		{
			get { return Links(l => l.Origin == this); }
		}

		/// <summary>The links that end at this node.</summary>
		public DiagramLinkCollection IncomingLinks
		{
			get { return Links(l => l.Destination == this); }
		}

		DiagramLinkCollection Links(Predicate<DiagramLink> match)
		{
			var links = new DiagramLinkCollection();
			if (Parent != null)
				foreach (DiagramLink link in Parent.Links)
					if (match(link))
						links.Add(link);
			return links;
		}

		/// <summary>The group of nodes attached to this one; null while there are none.</summary>
		public Group SubordinateGroup { get; internal set; }

		/// <summary>Attaches this node to another, so it moves with it.</summary>
		public void AttachTo(DiagramNode node, AttachToNode attachTo)
		{
			if (node.SubordinateGroup == null)
				node.SubordinateGroup = new Group(node);
			if (!node.SubordinateGroup.Attached.Contains(this))
				node.SubordinateGroup.Attached.Add(this);
		}

		internal override RectangleF GetBounds()
		{
			return bounds;
		}

		/// <summary>Moves the node alone: not its links or the nodes attached to it.</summary>
		internal void Offset(float dx, float dy)
		{
			bounds.Offset(dx, dy);
		}

		/// <summary>Whether the point is in the outline; tested at a hundredth of a unit, as GDI+ tests whole units.</summary>
		internal override bool HitTest(PointF p)
		{
			using (GraphicsPath path = CreateOutline())
			using (var scale = new Matrix(100, 0, 0, 100, 0, 0))
			{
				path.Transform(scale);
				return path.IsVisible(p.X * 100, p.Y * 100);
			}
		}

		internal virtual GraphicsPath CreateOutline()
		{
			var path = new GraphicsPath();
			path.AddRectangle(bounds);
			return path;
		}

		internal PointF Center
		{
			get { return new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2); }
		}

		internal PointF AnchorLocation(int index)
		{
			AnchorPoint a = AnchorPattern.Points[index];
			return new PointF(bounds.X + bounds.Width * a.X / 100, bounds.Y + bounds.Height * a.Y / 100);
		}

		/// <summary>The index of the anchor point nearest to toward that lets links out (or in); -1 without one.</summary>
		internal int NearestAnchor(bool outgoing, PointF toward)
		{
			int best = -1;
			float distance = float.MaxValue;
			for (int i = 0; AnchorPattern != null && i < AnchorPattern.Points.Count; i++)
			{
				AnchorPoint a = AnchorPattern.Points[i];
				if (outgoing ? !a.AllowOutgoing : !a.AllowIncoming)
					continue;
				PointF p = AnchorLocation(i);
				float d = (p.X - toward.X) * (p.X - toward.X) + (p.Y - toward.Y) * (p.Y - toward.Y);
				if (d < distance)
				{
					distance = d;
					best = i;
				}
			}
			return best;
		}

		/// <summary>The anchor point nearest to toward that lets links out (or in); null without one.</summary>
		internal PointF? GetAnchor(bool outgoing, PointF toward)
		{
			PointF? best = null;
			float distance = float.MaxValue;
			if (AnchorPattern != null)
			{
				foreach (AnchorPoint a in AnchorPattern.Points)
				{
					if (outgoing ? !a.AllowOutgoing : !a.AllowIncoming)
						continue;
					var p = new PointF(bounds.X + bounds.Width * a.X / 100, bounds.Y + bounds.Height * a.Y / 100);
					float d = (p.X - toward.X) * (p.X - toward.X) + (p.Y - toward.Y) * (p.Y - toward.Y);
					if (d < distance)
					{
						distance = d;
						best = p;
					}
				}
			}
			return best;
		}

		/// <summary>Fills the outline, moved by the diagram's shadow offset, with the shadow brush.</summary>
		internal void FillShadow(ICanvas canvas)
		{
			MindFusion.Drawing.Brush brush = ShadowBrush;
			if (brush == null || Parent == null)
				return;
			using (GraphicsPath path = CreateOutline())
			{
				using (var shift = new Matrix())
				{
					shift.Translate(Parent.ShadowOffsetX, Parent.ShadowOffsetY);
					path.Transform(shift);
				}
				canvas.FillPath(path, brush);
			}
		}

		internal void DrawText(ICanvas canvas, string s, RectangleF rect, bool styled, GraphicsPath outline,
			StringFormat format, FontStyle extraStyle)
		{
			Font font = Font;
			if (font == null)
				return;
			if ((font.Style | extraStyle) != font.Style)
				font = TextLayout.GetFont(font.FontFamily.Name, TextLayout.EmSize(font), font.Style | extraStyle);
			format = format ?? (Parent != null ? Parent.TextFormat : Diagram.CenteredText);
			foreach (TextRun run in TextLayout.Layout(s, styled, font, TextColor, rect, outline, format))
				canvas.DrawText(run);
		}
	}

	public partial class ShapeNode : DiagramNode, InplaceEditable
	{
		Shape shape = Shape.Rectangle;
		bool polygonalTextLayout, enableStyledText;
		StringFormat textFormat;

		internal ShapeNode(float x, float y, float width, float height) : base(x, y, width, height) { }

		/// <summary>A node of the diagram's default shape and style, added to it later.</summary>
		public ShapeNode(Diagram diagram) : this(0, 0, 20, 20)
		{
			shape = diagram.DefaultShape ?? Shape.Rectangle;
			if (diagram.ShapeNodeStyle.Brush != null)
				Brush = diagram.ShapeNodeStyle.Brush;
		}

		/// <summary>A copy of the node, not in any diagram.</summary>
		public ShapeNode(ShapeNode prototype) : this(0, 0, 1, 1)
		{
			FromXml(prototype.ToXml(null));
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

		/// <summary>The alignment of this node's text, the diagram's until changed here.</summary>
		public StringFormat TextFormat
		{
			get
			{
				if (textFormat == null)
					textFormat = (StringFormat)(Parent != null ? Parent.TextFormat : Diagram.CenteredText).Clone();
				return textFormat;
			}
			set { textFormat = value; Repaint(); }
		}

		/// <summary>A picture drawn inside the node, placed by ImageAlign.</summary>
		public Image Image
		{
			get { return image; }
			set { image = value; Repaint(); }
		}
		Image image;

		public MindFusion.Drawing.ImageAlign ImageAlign { get; set; }

		/// <summary>A transparent node shows only its text: no fill, frame or shadow.</summary>
		public bool Transparent { get; set; }

		internal override GraphicsPath CreateOutline()
		{
			return shape.CreatePath(Bounds);
		}

		internal override void DrawShadow(ICanvas canvas)
		{
			if (!Transparent)
				base.DrawShadow(canvas);
		}

		void DrawAnchorMarks(ICanvas canvas)
		{
			if (AnchorPattern == null)
				return;
			foreach (AnchorPoint a in AnchorPattern.Points)
				using (GraphicsPath mark = a.CreateMark(new PointF(Bounds.X + Bounds.Width * a.X / 100, Bounds.Y + Bounds.Height * a.Y / 100)))
					if (mark.PointCount > 0)
						canvas.FillPath(mark, new MindFusion.Drawing.SolidBrush(a.Color));
		}

		internal override void Draw(ICanvas canvas)
		{
			using (GraphicsPath path = CreateOutline())
			{
				if (!Transparent)
				{
					canvas.FillPath(path, Brush);
					if (Parent != null)
						foreach (NodeEffect effect in Parent.DiagramStyle.NodeEffects.Concat(Parent.NodeEffects))
							effect.Draw(canvas, path);
					if (image != null)
						DrawImage(canvas, path);
					canvas.DrawPath(path, LineColor, LineWidth);
					using (GraphicsPath decorations = shape.CreateDecorationPath(Bounds))
						if (decorations.PointCount > 0)
							canvas.DrawPath(decorations, LineColor, LineWidth);
					DrawAnchorMarks(canvas);
				}
				RectangleF r = Bounds;
				r.Inflate(-1, -1);
				using (GraphicsPath textArea = shape.CreateTextAreaPath(Bounds))
					DrawText(canvas, Text, r, enableStyledText, polygonalTextLayout ? textArea : null, textFormat, FontStyle.Regular);
			}
		}

		void DrawImage(ICanvas canvas, GraphicsPath clip)
		{
			RectangleF b = Bounds;
			if (ImageAlign == MindFusion.Drawing.ImageAlign.Tile)
			{
				canvas.FillPath(clip, new MindFusion.Drawing.TextureBrush(image));
				return;
			}
			SizeF pixel = MindFusion.Drawing.TextureBrush.PixelSize(image);
			SizeF size = new SizeF(image.Width * pixel.Width, image.Height * pixel.Height);
			if (ImageAlign == MindFusion.Drawing.ImageAlign.Stretch)
				size = b.Size;
			else if (ImageAlign == MindFusion.Drawing.ImageAlign.Fit)
			{
				float scale = Math.Min(b.Width / size.Width, b.Height / size.Height);
				size = new SizeF(size.Width * scale, size.Height * scale);
			}
			var r = new RectangleF(b.X + (b.Width - size.Width) / 2, b.Y + (b.Height - size.Height) / 2, size.Width, size.Height);
			canvas.DrawCustom(b, g =>
			{
				g.SetClip(clip);
				g.DrawImage(image, r);
			});
		}

		public RectangleF GetEditRect(DiagramItem diagramItem, PointF mousePosition)
		{
			return Bounds;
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
				canvas.DrawPath(caption, LineColor, LineWidth);
				canvas.DrawPath(path, LineColor, LineWidth);
			}
		}
	}
}
