// Part of the MindFusion.Diagramming stand-in: MindFusion.Graphs, plain graphs of vertices and edges.
using System.Collections.Generic;
using System.Linq;

namespace MindFusion.Graphs
{
	public class Vertex
	{
		internal readonly List<Edge> Edges = new List<Edge>();
	}

	public class Edge
	{
		internal Edge(Vertex origin, Vertex destination)
		{
			Origin = origin;
			Destination = destination;
		}

		public Vertex Origin { get; private set; }
		public Vertex Destination { get; private set; }
	}

	public class Graph
	{
		readonly List<Vertex> vertices = new List<Vertex>();

		public Vertex AddVertex()
		{
			var vertex = new Vertex();
			vertices.Add(vertex);
			return vertex;
		}

		public Edge AddEdge(Vertex origin, Vertex destination)
		{
			var edge = new Edge(origin, destination);
			origin.Edges.Add(edge);
			destination.Edges.Add(edge);
			return edge;
		}

		/// <summary>The groups of vertices joined by edges in either direction; a lone vertex is its own group.</summary>
		public Vertex[][] GetConnectedComponents()
		{
			var seen = new HashSet<Vertex>();
			var components = new List<Vertex[]>();
			foreach (Vertex start in vertices.Where(v => !seen.Contains(v)))
			{
				var component = new List<Vertex>();
				var stack = new Stack<Vertex>();
				stack.Push(start);
				seen.Add(start);
				while (stack.Count > 0)
				{
					Vertex v = stack.Pop();
					component.Add(v);
					foreach (Edge e in v.Edges)
						foreach (Vertex next in new[] { e.Origin, e.Destination })
							if (seen.Add(next))
								stack.Push(next);
				}
				components.Add(component.ToArray());
			}
			return components.ToArray();
		}
	}
}
