// Part of the MindFusion.Diagramming stand-in: links between nodes, routed as straight polylines
// or as cascades of horizontal and vertical segments, with a head shape at the destination.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming
{
	public enum LinkShape
	{
		Polyline,
		Cascading
	}

	public enum Orientation
	{
		Horizontal,
		Vertical
	}

	public class PointCollection : List<PointF>
	{
		public PointCollection(IEnumerable<PointF> points) : base(points) { }

		public PointF[] GetArray()
		{
			return ToArray();
		}
	}

	public class LinkEventArgs : EventArgs
	{
		public LinkEventArgs(DiagramLink link)
		{
			Link = link;
		}

		public DiagramLink Link { get; private set; }
	}

	public partial class DiagramLink : DiagramItem
	{
		const float HeadLength = 3, HeadWidth = 2.4f;

		/// <summary>A link that takes the diagram's current link defaults.</summary>
		internal DiagramLink(Diagram diagram, DiagramNode origin, DiagramNode destination)
		{
			Origin = origin;
			Destination = destination;
			HeadShape = diagram.LinkHeadShape;
			Shape = diagram.LinkShape;
			SegmentCount = diagram.LinkSegments;
			CascadeOrientation = diagram.LinkCascadeOrientation;
			Brush = diagram.DiagramLinkStyle.Brush;
		}

		/// <summary>A copy of the link, with its points, between other nodes.</summary>
		public DiagramLink(DiagramLink prototype, DiagramNode origin, DiagramNode destination)
		{
			Origin = origin;
			Destination = destination;
			FromXml(prototype.ToXml(new Dictionary<DiagramItem, int> { { prototype.Origin, 0 }, { prototype.Destination, 1 } }));
			controlPoints = new PointCollection(prototype.GetPoints());
			custom = true;
		}

		PointCollection controlPoints;
		bool custom;

		/// <summary>
		/// The link's points; after changing them, UpdateFromPoints makes the link follow them, its
		/// ends still following its nodes.
		/// </summary>
		public PointCollection ControlPoints
		{
			get
			{
				if (!custom)
				{
					controlPoints = new PointCollection(AutoPoints());
					custom = true;
				}
				return controlPoints;
			}
		}

		/// <summary>Whether the link finds its own way between its ends.</summary>
		public bool AutoRoute { get; set; } = true;

		/// <summary>Lays the link out again between its first and last control points, as its shape says.</summary>
		public void Route()
		{
			PointCollection points = ControlPoints;
			controlPoints = new PointCollection(Between(points[0], points[points.Count - 1], true));
			Repaint();
		}

		/// <summary>
		/// The points from s to e: cascading turns at right angles (the diagram's routing orientation
		/// when routed, else the link's, fixes the first segment); a polyline is cut into its segments.
		/// </summary>
		PointF[] Between(PointF s, PointF e, bool routed = false)
		{
			// Routing a cascade takes the segments it needs.
			int n = routed && shape == LinkShape.Cascading ? 3 : Math.Max(1, SegmentCount);
			if (shape == LinkShape.Cascading && n > 1)
			{
				bool vertical = routed && Parent != null ? Parent.RoutingOptions.StartOrientation == Orientation.Vertical : Vertical;
				if (n == 2)
					return vertical ? new[] { s, new PointF(s.X, e.Y), e } : new[] { s, new PointF(e.X, s.Y), e };
				float m = vertical ? (s.Y + e.Y) / 2 : (s.X + e.X) / 2;
				return vertical
					? new[] { s, new PointF(s.X, m), new PointF(e.X, m), e }
					: new[] { s, new PointF(m, s.Y), new PointF(m, e.Y), e };
			}
			var points = new PointF[n + 1];
			for (int i = 0; i <= n; i++)
				points[i] = new PointF(s.X + (e.X - s.X) * i / n, s.Y + (e.Y - s.Y) * i / n);
			return points;
		}

		/// <summary>Keeps the ends of a link with its own points and lays out the rest again.</summary>
		void Reshape()
		{
			if (custom)
				controlPoints = new PointCollection(Between(controlPoints[0], controlPoints[controlPoints.Count - 1]));
			Repaint();
		}

		public void UpdateFromPoints()
		{
			controlPoints = ControlPoints;
			custom = true;
			Repaint();
		}

		/// <summary>Moves the end at node with it, when the link keeps its own points.</summary>
		internal void NodeMoved(DiagramNode node, float dx, float dy)
		{
			if (!custom)
				return;
			int i = node == Origin ? 0 : controlPoints.Count - 1;
			controlPoints[i] = new PointF(controlPoints[i].X + dx, controlPoints[i].Y + dy);
			if (Origin == Destination)
				controlPoints[controlPoints.Count - 1] = new PointF(controlPoints[controlPoints.Count - 1].X + dx, controlPoints[controlPoints.Count - 1].Y + dy);
		}

		internal void Offset(float dx, float dy)
		{
			if (custom)
				for (int i = 0; i < controlPoints.Count; i++)
					controlPoints[i] = new PointF(controlPoints[i].X + dx, controlPoints[i].Y + dy);
		}

		/// <summary>The index of the origin's anchor point the link starts at; -1 for none.</summary>
		public int OriginAnchor { get; set; } = -1;
		/// <summary>The index of the destination's anchor point the link ends at; -1 for none.</summary>
		public int DestinationAnchor { get; set; } = -1;

		public DiagramNode Origin { get; private set; }
		public DiagramNode Destination { get; private set; }
		public Shape HeadShape { get; set; }
		public LinkShape Shape
		{
			get { return shape; }
			set { shape = value; Reshape(); }
		}
		LinkShape shape;

		public int SegmentCount
		{
			get { return segmentCount; }
			set { segmentCount = value; Reshape(); }
		}
		int segmentCount;
		public Orientation CascadeOrientation { get; set; }

		bool Vertical
		{
			get { return CascadeOrientation == Orientation.Vertical; }
		}

		/// <summary>Where the link leaves (or reaches) a node: its anchor, a side's middle or its outline.</summary>
		PointF End(DiagramNode node, DiagramNode other, bool outgoing)
		{
			int fixedAnchor = outgoing ? OriginAnchor : DestinationAnchor;
			if (node.AnchorPattern != null && fixedAnchor >= 0 && fixedAnchor < node.AnchorPattern.Points.Count)
				return node.AnchorLocation(fixedAnchor);
			PointF? anchor = node.GetAnchor(outgoing, other.Center);
			if (anchor.HasValue)
				return anchor.Value;
			RectangleF b = node.Bounds;
			PointF c = node.Center, o = other.Center;
			if (Shape == LinkShape.Cascading)
				return Vertical ? new PointF(c.X, o.Y > c.Y ? b.Bottom : b.Top) : new PointF(o.X > c.X ? b.Right : b.Left, c.Y);
			using (GraphicsPath outline = node.CreateOutline())
				return MindFusion.Geometry.Figures.Intersect(outline, c, o);
		}

		/// <summary>The link's points from origin to destination.</summary>
		internal PointF[] GetPoints()
		{
			return custom ? controlPoints.ToArray() : AutoPoints();
		}

		/// <summary>The points of a link that follows its nodes.</summary>
		PointF[] AutoPoints()
		{
			if (Origin == Destination)
			{
				// A self loop goes out of the top right corner and back into the right side.
				RectangleF b = Origin.Bounds;
				return new[] { new PointF(b.Right - b.Width / 4, b.Top), new PointF(b.Right - b.Width / 4, b.Top - 5),
					new PointF(b.Right + 5, b.Top - 5), new PointF(b.Right + 5, b.Top + b.Height / 4), new PointF(b.Right, b.Top + b.Height / 4) };
			}
			return Between(End(Origin, Destination, true), End(Destination, Origin, false));
		}

		internal override RectangleF GetBounds()
		{
			PointF[] p = GetPoints();
			float l = p[0].X, t = p[0].Y, r = l, b = t;
			foreach (PointF q in p)
			{
				l = Math.Min(l, q.X); t = Math.Min(t, q.Y);
				r = Math.Max(r, q.X); b = Math.Max(b, q.Y);
			}
			return RectangleF.FromLTRB(l, t, r, b);
		}

		/// <summary>True within a millimetre of the link's line.</summary>
		internal override bool HitTest(PointF p)
		{
			PointF[] q = GetPoints();
			for (int i = 0; i + 1 < q.Length; i++)
			{
				float dx = q[i + 1].X - q[i].X, dy = q[i + 1].Y - q[i].Y;
				float len = dx * dx + dy * dy;
				float t = len > 0 ? Math.Max(0, Math.Min(1, ((p.X - q[i].X) * dx + (p.Y - q[i].Y) * dy) / len)) : 0;
				float ex = q[i].X + t * dx - p.X, ey = q[i].Y + t * dy - p.Y;
				if (ex * ex + ey * ey <= 1)
					return true;
			}
			return false;
		}

		internal override void Draw(ICanvas canvas)
		{
			PointF[] p = GetPoints();
			int last = p.Length - 1;
			float dx = p[last].X - p[last - 1].X, dy = p[last].Y - p[last - 1].Y;
			float length = (float)Math.Sqrt(dx * dx + dy * dy);
			bool head = HeadShape != null && !HeadShape.IsEmpty && length > 0.01f;
			var direction = length > 0.01f ? new PointF(dx / length, dy / length) : new PointF(1, 0);
			PointF tip = p[last];
			if (head)
				p[last] = new PointF(tip.X - direction.X * Math.Min(HeadLength, length), tip.Y - direction.Y * Math.Min(HeadLength, length));
			using (var line = new GraphicsPath())
			{
				line.AddLines(p);
				canvas.DrawPath(line, LineColor, LineWidth);
			}
			if (head)
			{
				using (GraphicsPath path = HeadShape.CreateHeadPath(tip, direction, HeadLength, HeadWidth))
				{
					canvas.FillPath(path, Brush);
					canvas.DrawPath(path, LineColor, LineWidth);
				}
			}
		}
	}
}
