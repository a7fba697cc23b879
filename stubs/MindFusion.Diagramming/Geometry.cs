// Stand-in for MindFusion.Geometry: the polygon helpers the stand-in's drawing, text layout
// and exporters share.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Geometry
{
	public static class Figures
	{
		/// <summary>The figures of a path as polygons (curves flattened), each with its closed flag.</summary>
		public static List<KeyValuePair<PointF[], bool>> Flatten(GraphicsPath path)
		{
			var figures = new List<KeyValuePair<PointF[], bool>>();
			if (path.PointCount == 0)
				return figures;
			using (var flat = (GraphicsPath)path.Clone())
			{
				flat.Flatten(null, 0.05f);
				PointF[] points = flat.PathPoints;
				byte[] types = flat.PathTypes;
				var current = new List<PointF>();
				for (int i = 0; i < points.Length; i++)
				{
					if ((types[i] & 0x7) == 0 && current.Count > 0)
					{
						figures.Add(new KeyValuePair<PointF[], bool>(current.ToArray(), false));
						current.Clear();
					}
					current.Add(points[i]);
					if ((types[i] & 0x80) != 0)
					{
						figures.Add(new KeyValuePair<PointF[], bool>(current.ToArray(), true));
						current.Clear();
					}
				}
				if (current.Count > 0)
					figures.Add(new KeyValuePair<PointF[], bool>(current.ToArray(), false));
			}
			return figures;
		}

		/// <summary>
		/// The span of the path's interior along the horizontal line at y that holds x, or the
		/// widest one; null when the line misses the path.
		/// </summary>
		public static float[] HorizontalSpan(GraphicsPath path, float y, float x)
		{
			var crossings = new List<float>();
			foreach (var figure in Flatten(path))
			{
				PointF[] p = figure.Key;
				for (int i = 0; i < p.Length; i++)
				{
					PointF a = p[i], b = p[(i + 1) % p.Length];
					if ((a.Y <= y) != (b.Y <= y))
						crossings.Add(a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y));
				}
			}
			crossings.Sort();
			float[] best = null;
			for (int i = 0; i + 1 < crossings.Count; i += 2)
			{
				float l = crossings[i], r = crossings[i + 1];
				if (l <= x && x <= r)
					return new[] { l, r };
				if (best == null || r - l > best[1] - best[0])
					best = new[] { l, r };
			}
			return best;
		}

		/// <summary>Where the segment from inside to outside first crosses the path's outline.</summary>
		public static PointF Intersect(GraphicsPath path, PointF inside, PointF outside)
		{
			PointF result = inside;
			float best = float.MaxValue;
			foreach (var figure in Flatten(path))
			{
				PointF[] p = figure.Key;
				for (int i = 0; i < p.Length; i++)
				{
					PointF a = p[i], b = p[(i + 1) % p.Length];
					float dx = outside.X - inside.X, dy = outside.Y - inside.Y;
					float ex = b.X - a.X, ey = b.Y - a.Y;
					float d = dx * ey - dy * ex;
					if (Math.Abs(d) < 1e-6f)
						continue;
					float t = ((a.X - inside.X) * ey - (a.Y - inside.Y) * ex) / d;
					float u = ((a.X - inside.X) * dy - (a.Y - inside.Y) * dx) / d;
					if (t >= 0 && t <= 1 && u >= 0 && u <= 1 && t < best)
					{
						best = t;
						result = new PointF(inside.X + t * dx, inside.Y + t * dy);
					}
				}
			}
			return result;
		}
	}
}
