// Part of the MindFusion.Diagramming stand-in: node shapes and link heads, built from element
// templates in a 0..100 square that is stretched over the node's bounds or the head's box.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming
{
	/// <summary>A piece of a shape's outline in its 0..100 square: a line or an arc.</summary>
	public abstract class ElementTemplate
	{
		// The numbers the element was built from, in its constructor's order.
		internal float[] Values;

		internal abstract void AddTo(GraphicsPath path, RectangleF r);

		/// <summary>The points the user can drag in a shape designer.</summary>
		internal abstract PointF[] Points { get; }
		internal abstract void MovePoint(int index, PointF to);

		internal static PointF Map(RectangleF r, float x, float y)
		{
			return new PointF(r.X + r.Width * x / 100, r.Y + r.Height * y / 100);
		}

		internal ElementTemplate Clone()
		{
			var copy = (ElementTemplate)MemberwiseClone();
			copy.Values = (float[])Values.Clone();
			return copy;
		}

		/// <summary>The code that builds the element, in C# or Visual Basic.</summary>
		internal string Code(bool visualBasic)
		{
			return (visualBasic ? "New " : "new ") + GetType().Name + "(" +
				string.Join(", ", Values.Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))) + ")";
		}

		/// <summary>The element from its type's name and its values.</summary>
		internal static ElementTemplate Create(string typeName, float[] values)
		{
			if (typeName == typeof(ArcTemplate).Name)
				return new ArcTemplate(values[0], values[1], values[2], values[3], values[4], values[5]);
			return new LineTemplate(values[0], values[1], values[2], values[3]);
		}
	}

	public class LineTemplate : ElementTemplate
	{
		public LineTemplate(float x1, float y1, float x2, float y2)
		{
			Values = new[] { x1, y1, x2, y2 };
		}

		internal override void AddTo(GraphicsPath path, RectangleF r)
		{
			path.AddLine(Map(r, Values[0], Values[1]), Map(r, Values[2], Values[3]));
		}

		internal override PointF[] Points
		{
			get { return new[] { new PointF(Values[0], Values[1]), new PointF(Values[2], Values[3]) }; }
		}

		internal override void MovePoint(int index, PointF to)
		{
			Values[2 * index] = to.X;
			Values[2 * index + 1] = to.Y;
		}
	}

	public class ArcTemplate : ElementTemplate
	{
		public ArcTemplate(float x, float y, float w, float h, float startAngle, float sweepAngle)
		{
			Values = new[] { x, y, w, h, startAngle, sweepAngle };
		}

		internal override void AddTo(GraphicsPath path, RectangleF r)
		{
			PointF p = Map(r, Values[0], Values[1]), q = Map(r, Values[0] + Values[2], Values[1] + Values[3]);
			path.AddArc(p.X, p.Y, Math.Max(q.X - p.X, 0.01f), Math.Max(q.Y - p.Y, 0.01f), Values[4], Values[5]);
		}

		/// <summary>The corners of the ellipse the arc lies on.</summary>
		internal override PointF[] Points
		{
			get { return new[] { new PointF(Values[0], Values[1]), new PointF(Values[0] + Values[2], Values[1] + Values[3]) }; }
		}

		internal override void MovePoint(int index, PointF to)
		{
			PointF[] p = Points;
			p[index] = to;
			Values[0] = p[0].X;
			Values[1] = p[0].Y;
			Values[2] = p[1].X - p[0].X;
			Values[3] = p[1].Y - p[0].Y;
		}
	}

	public class Shape : ICloneable
	{
		static readonly Dictionary<string, Shape> shapes = new Dictionary<string, Shape>();
		static readonly List<Shape> all = new List<Shape>();

		// The outline's figures, each a closed run of elements; lines drawn over the fill; and the
		// region text is laid out in (null: the outline's).
		internal ElementTemplate[][] Figures;
		internal ElementTemplate[] Decorations;
		internal ElementTemplate[] TextArea;
		internal readonly FillMode FillMode;

		public Shape(ElementTemplate[] outline, FillMode fillMode, string id)
			: this(new[] { outline }, fillMode, id)
		{
		}

		public Shape(ElementTemplate[] outline, ElementTemplate[] decorations, ElementTemplate[] textArea, FillMode fillMode, string id)
			: this(new[] { outline }, fillMode, id)
		{
			Decorations = decorations;
			TextArea = textArea;
		}

		Shape(ElementTemplate[][] outline, FillMode fillMode, string id)
		{
			Figures = outline;
			Decorations = new ElementTemplate[0];
			FillMode = fillMode;
			Id = id;
			if (id != null && !shapes.ContainsKey(id))
			{
				shapes[id] = this;
				all.Add(this);
			}
		}

		/// <summary>The built-in shapes and those created with an id, in the order they came.</summary>
		public static IEnumerable<Shape> Shapes
		{
			get { return all.AsReadOnly(); }
		}

		/// <summary>The elements of the shape's outline.</summary>
		public ElementTemplate[] Outline
		{
			get { return Figures.SelectMany(f => f).ToArray(); }
		}

		public string Id { get; set; }

		/// <summary>The name shown for the shape; its Id when it has none.</summary>
		public string DisplayName { get; set; }

		/// <summary>A copy with copies of the elements, so editing it leaves this shape as it is.</summary>
		public object Clone()
		{
			Func<ElementTemplate[], ElementTemplate[]> copy = e => e?.Select(x => x.Clone()).ToArray();
			var clone = (Shape)MemberwiseClone();
			clone.Figures = Figures.Select(copy).ToArray();
			clone.Decorations = copy(Decorations);
			clone.TextArea = copy(TextArea);
			return clone;
		}

		/// <summary>The built-in or created shape with that id, or null.</summary>
		public static Shape FromId(string id)
		{
			Shape shape;
			return id != null && shapes.TryGetValue(id, out shape) ? shape : null;
		}

		/// <summary>The outline over bounds: one closed figure for each group of elements.</summary>
		internal GraphicsPath CreatePath(RectangleF bounds)
		{
			return CreatePath(bounds, Figures);
		}

		/// <summary>The decoration lines over bounds, each its own open figure.</summary>
		internal GraphicsPath CreateDecorationPath(RectangleF bounds)
		{
			var path = new GraphicsPath();
			foreach (ElementTemplate e in Decorations ?? new ElementTemplate[0])
			{
				path.StartFigure();
				e.AddTo(path, bounds);
			}
			return path;
		}

		/// <summary>The region text is laid out in over bounds.</summary>
		internal GraphicsPath CreateTextAreaPath(RectangleF bounds)
		{
			return TextArea != null && TextArea.Length > 0 ? CreatePath(bounds, new[] { TextArea }) : CreatePath(bounds);
		}

		GraphicsPath CreatePath(RectangleF bounds, ElementTemplate[][] figures)
		{
			var path = new GraphicsPath(FillMode);
			foreach (ElementTemplate[] figure in figures)
			{
				if (figure.Length == 0)
					continue;
				path.StartFigure();
				foreach (ElementTemplate e in figure)
					e.AddTo(path, bounds);
				path.CloseFigure();
			}
			return path;
		}

		/// <summary>
		/// The shape as a link head: its top edge at the tip, its height along the link
		/// (length), its width across it.
		/// </summary>
		internal GraphicsPath CreateHeadPath(PointF tip, PointF direction, float length, float width)
		{
			GraphicsPath path = CreatePath(new RectangleF(0, 0, 100, 100));
			var perpendicular = new PointF(-direction.Y, direction.X);
			using (var m = new Matrix(perpendicular.X * width / 100, perpendicular.Y * width / 100,
				-direction.X * length / 100, -direction.Y * length / 100,
				tip.X - perpendicular.X * width / 2, tip.Y - perpendicular.Y * width / 2))
				path.Transform(m);
			return path;
		}

		internal bool IsEmpty
		{
			get { return Array.TrueForAll(Figures, f => f.Length == 0); }
		}

		static Shape Polygon(string id, params float[] xy)
		{
			return new Shape(PolygonLines(xy), FillMode.Winding, id);
		}

		static ElementTemplate[] PolygonLines(params float[] xy)
		{
			var lines = new ElementTemplate[xy.Length / 2];
			for (int i = 0; i < lines.Length; i++)
			{
				int j = (i + 1) % lines.Length;
				lines[i] = new LineTemplate(xy[2 * i], xy[2 * i + 1], xy[2 * j], xy[2 * j + 1]);
			}
			return lines;
		}

		internal static readonly Shape Rectangle = Polygon("Rectangle", 0, 0, 100, 0, 100, 100, 0, 100);
		internal static readonly Shape Ellipse = new Shape(new ElementTemplate[] { new ArcTemplate(0, 0, 100, 100, 0, 360) },
			FillMode.Winding, "Ellipse");
		internal static readonly Shape Triangle = Polygon("Triangle", 50, 0, 100, 100, 0, 100);
		internal static readonly Shape RevTriangle = Polygon("RevTriangle", 0, 0, 100, 0, 50, 100);
		internal static readonly Shape Rhombus = Polygon("Rhombus", 50, 0, 100, 50, 50, 100, 0, 50);
		internal static readonly Shape PointerArrow = Polygon("PointerArrow", 50, 0, 100, 100, 50, 75, 0, 100);
		static readonly Shape RoundRect = new Shape(new ElementTemplate[]
		{
			new LineTemplate(10, 0, 90, 0), new ArcTemplate(80, 0, 20, 20, 270, 90),
			new LineTemplate(100, 10, 100, 90), new ArcTemplate(80, 80, 20, 20, 0, 90),
			new LineTemplate(90, 100, 10, 100), new ArcTemplate(0, 80, 20, 20, 90, 90),
			new LineTemplate(0, 90, 0, 10), new ArcTemplate(0, 0, 20, 20, 180, 90)
		}, FillMode.Winding, "RoundRect");
		static readonly Shape Pentagon = Polygon("Pentagon", 50, 0, 100, 38, 81, 100, 19, 100, 0, 38);
		static readonly Shape Hexagon = Polygon("Hexagon", 25, 0, 75, 0, 100, 50, 75, 100, 25, 100, 0, 50);
		static readonly Shape Octagon = Polygon("Octagon", 30, 0, 70, 0, 100, 30, 100, 70, 70, 100, 30, 100, 0, 70, 0, 30);
		static readonly Shape Trapezoid = Polygon("Trapezoid", 20, 0, 80, 0, 100, 100, 0, 100);
		static readonly Shape Parallelogram = Polygon("Parallelogram", 25, 0, 100, 0, 75, 100, 0, 100);
		static readonly Shape Star = Polygon("Star", 50, 2, 61.8f, 35.8f, 97.6f, 36.5f, 69, 58.2f, 79.4f, 92.5f, 50, 72, 20.6f, 92.5f, 31, 58.2f, 2.4f, 36.5f, 38.2f, 35.8f);
		static readonly Shape Cross = Polygon("Cross", 35, 0, 65, 0, 65, 35, 100, 35, 100, 65, 65, 65, 65, 100, 35, 100, 35, 65, 0, 65, 0, 35, 35, 35);
		static readonly Shape RightArrow = Polygon("RightArrow", 0, 30, 60, 30, 60, 0, 100, 50, 60, 100, 60, 70, 0, 70);
		internal static readonly Shape RevWithCirc = new Shape(new[]
		{
			PolygonLines(0, 0, 100, 0, 50, 60),
			new ElementTemplate[] { new ArcTemplate(30, 60, 40, 40, 0, 360) }
		}, FillMode.Winding, "RevWithCirc");
		internal static readonly Shape DoubleArrow = new Shape(new[]
		{
			PolygonLines(50, 0, 100, 50, 0, 50),
			PolygonLines(50, 50, 100, 100, 0, 100)
		}, FillMode.Winding, "DoubleArrow");
		internal static readonly Shape None = new Shape(new ElementTemplate[0], FillMode.Winding, "None");
		// A person: the head and the body with arms and legs.
		internal static readonly Shape Actor = new Shape(new[]
		{
			new ElementTemplate[] { new ArcTemplate(35, 0, 30, 24, 0, 360) },
			PolygonLines(30, 27, 70, 27, 100, 55, 90, 62, 70, 45, 70, 60, 90, 100, 75, 100, 50, 68,
				25, 100, 10, 100, 30, 60, 30, 45, 10, 62, 0, 55)
		}, FillMode.Winding, "Actor");
	}

	/// <summary>The built-in node shapes.</summary>
	public static class Shapes
	{
		public static Shape Rectangle { get { return Shape.Rectangle; } }
	}

	/// <summary>The built-in link heads: the same objects as the shapes of those ids.</summary>
	public static class ArrowHeads
	{
		public static Shape None { get { return Shape.None; } }
		public static Shape Triangle { get { return Shape.Triangle; } }
		public static Shape RevTriangle { get { return Shape.RevTriangle; } }
		public static Shape Rhombus { get { return Shape.Rhombus; } }
		public static Shape PointerArrow { get { return Shape.PointerArrow; } }
		public static Shape RevWithCirc { get { return Shape.RevWithCirc; } }
		public static Shape DoubleArrow { get { return Shape.DoubleArrow; } }
	}

	/// <summary>How an anchor point is marked on its node.</summary>
	public enum MarkStyle
	{
		None,
		Rectangle,
		Arrow
	}

	public class AnchorPoint
	{
		/// <summary>A point at x, y percent of the node's bounds.</summary>
		public AnchorPoint(float x, float y, bool allowIncoming, bool allowOutgoing)
			: this(x, y, allowIncoming, allowOutgoing, MarkStyle.None)
		{
		}

		public AnchorPoint(float x, float y, bool allowIncoming, bool allowOutgoing, MarkStyle markStyle)
			: this(x, y, allowIncoming, allowOutgoing, markStyle, Color.Black)
		{
		}

		public AnchorPoint(float x, float y, bool allowIncoming, bool allowOutgoing, MarkStyle markStyle, Color color)
		{
			X = x;
			Y = y;
			AllowIncoming = allowIncoming;
			AllowOutgoing = allowOutgoing;
			MarkStyle = markStyle;
			Color = color;
		}

		public float X { get; set; }
		public float Y { get; set; }
		public bool AllowIncoming { get; set; }
		public bool AllowOutgoing { get; set; }
		public MarkStyle MarkStyle { get; set; }
		public Color Color { get; set; }
		/// <summary>Any object the program keeps with the point.</summary>
		public object Tag { get; set; }

		/// <summary>The point's mark at p: a small square, or an arrow pointing the way links go.</summary>
		internal GraphicsPath CreateMark(PointF p)
		{
			const float s = 1;
			var path = new GraphicsPath();
			if (MarkStyle == MarkStyle.Rectangle)
				path.AddRectangle(new RectangleF(p.X - s, p.Y - s, 2 * s, 2 * s));
			else if (MarkStyle == MarkStyle.Arrow)
				path.AddPolygon(AllowIncoming
					? new[] { new PointF(p.X - s, p.Y - s), new PointF(p.X + s, p.Y - s), new PointF(p.X, p.Y + s) }
					: new[] { new PointF(p.X - s, p.Y + s), new PointF(p.X + s, p.Y + s), new PointF(p.X, p.Y - s) });
			return path;
		}
	}

	/// <summary>The points of a node that links snap to.</summary>
	public class AnchorPattern
	{
		public AnchorPattern()
		{
			Points = new List<AnchorPoint>();
		}

		public AnchorPattern(AnchorPoint[] points)
		{
			Points = new List<AnchorPoint>(points);
		}

		public List<AnchorPoint> Points { get; private set; }

		/// <summary>Incoming links end at the top's middle; outgoing ones start at the bottom's middle.</summary>
		public static readonly AnchorPattern TopInBottomOut = new AnchorPattern(new[]
		{
			new AnchorPoint(50, 0, true, false),
			new AnchorPoint(50, 100, false, true)
		});
	}
}
