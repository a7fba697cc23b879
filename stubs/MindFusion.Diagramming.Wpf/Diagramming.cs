// Compile-level stand-in for MindFusion.Diagramming.Wpf: the diagram holds its items and settings,
// the factory adds items, layouts and behaviors keep what they are given; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace MindFusion.Layout
{
	public enum PartitionMethod { Biconnected, ShortestPath, Custom }
}

namespace MindFusion.Diagramming.Wpf
{
	public class Shape
	{
		internal Shape(string id)
		{
			Id = id;
		}

		public string Id { get; private set; }
	}

	public static class Shapes
	{
		public static Shape Ellipse { get; } = new Shape("Ellipse");
	}

	public static class ArrowHeads
	{
		public static Shape PointerArrow { get; } = new Shape("PointerArrow");
	}

	public class RenderOptions { }

	public class InteractionState { }

	public class DiagramItemState { }

	/// <summary>Writes and reads an item's values as child elements of its XML element.</summary>
	public class XmlPersistContext
	{
		public void WriteDouble(double value, string name, XmlElement element)
		{
			XmlElement child = element.OwnerDocument.CreateElement(name);
			child.InnerText = XmlConvert.ToString(value);
			element.AppendChild(child);
		}

		public double ReadDouble(string name, XmlElement element)
		{
			return XmlConvert.ToDouble(element[name].InnerText);
		}
	}

	public class DiagramItem : Control
	{
		public Brush Brush { get; set; }
		public Brush Stroke { get; set; }

		public virtual void Draw(DrawingContext graphics, RenderOptions options) { }
		protected virtual void SaveToXml(XmlElement element, XmlPersistContext context) { }
		protected virtual void LoadFromXml(XmlElement element, XmlPersistContext context) { }
		protected virtual DiagramItemState CreateState() { return new DiagramItemState(); }
		protected virtual void SaveState(DiagramItemState state) { }
		protected virtual void RestoreState(DiagramItemState state) { }

		internal Diagram Owner;
	}

	public class DiagramNode : DiagramItem
	{
		public DiagramNode() { }

		public DiagramNode(DiagramNode prototype)
		{
			Bounds = prototype.Bounds;
			Brush = prototype.Brush;
			Stroke = prototype.Stroke;
		}

		public Rect Bounds { get; set; }

		public DiagramLinkCollection OutgoingLinks
		{
			get { return Links(l => l.Origin == this); }
		}

		public DiagramLinkCollection IncomingLinks
		{
			get { return Links(l => l.Destination == this); }
		}

		DiagramLinkCollection Links(Func<DiagramLink, bool> match)
		{
			var links = new DiagramLinkCollection();
			if (Owner != null)
				foreach (DiagramLink link in Owner.Links.Where(match))
					links.Add(link);
			return links;
		}
	}

	public class ShapeNode : DiagramNode
	{
		public string Text { get; set; }
		public Shape Shape { get; set; }
	}

	public class TemplatedNode : DiagramNode
	{
		public TemplatedNode() { }
		public TemplatedNode(TemplatedNode prototype) : base(prototype) { }
	}

	public class DiagramLink : DiagramItem
	{
		public DiagramNode Origin { get; set; }
		public DiagramNode Destination { get; set; }
		public Shape HeadShape { get; set; }
	}

	public class DiagramItemCollection : Collection<DiagramItem> { }
	public class DiagramNodeCollection : Collection<DiagramNode> { }
	public class DiagramLinkCollection : Collection<DiagramLink> { }

	public class Factory
	{
		readonly Diagram diagram;

		internal Factory(Diagram diagram)
		{
			this.diagram = diagram;
		}

		public ShapeNode CreateShapeNode(double x, double y, double width, double height)
		{
			var node = new ShapeNode { Bounds = new Rect(x, y, width, height), Shape = diagram.DefaultShape, Brush = diagram.ShapeBrush };
			diagram.Add(node);
			return node;
		}

		public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
		{
			var link = new DiagramLink { Origin = origin, Destination = destination, HeadShape = diagram.LinkHeadShape, Brush = diagram.LinkBrush };
			diagram.Add(link);
			return link;
		}
	}

	public class Diagram : Control
	{
		static readonly Dictionary<string, Type> itemClasses = new Dictionary<string, Type>();

		public Diagram()
		{
			Factory = new Factory(this);
		}

		/// <summary>Lets files name the class by className.</summary>
		public static void RegisterItemClass(Type type, string className, int version)
		{
			// The version is ignored, and LoadFromXml here never looks the registered classes up,
			// whereas MindFusion uses this registration to recreate items of the class by name
			// when a file is loaded.
			itemClasses[className] = type;
		}

		public Shape DefaultShape { get; set; }
		public Shape LinkHeadShape { get; set; }
		public double LinkHeadShapeSize { get; set; }
		public Brush LinkBrush { get; set; }
		public Brush ShapeBrush { get; set; }
		public double ZoomFactor { get; set; } = 100;
		public double AdjustmentHandlesSize { get; set; }
		public bool AlignToGrid { get; set; }
		public DiagramNodeCollection Nodes { get; } = new DiagramNodeCollection();
		public DiagramLinkCollection Links { get; } = new DiagramLinkCollection();
		public Factory Factory { get; private set; }
		public Behaviors.BehaviorBase CustomBehavior { get; set; }

		internal void Add(DiagramItem item)
		{
			item.Owner = this;
			if (item is DiagramNode)
				Nodes.Add((DiagramNode)item);
			else
				Links.Add((DiagramLink)item);
		}

		/// <summary>The zoom that shows the rectangle in the diagram's area.</summary>
		public void ZoomToRect(Rect rect)
		{
			if (rect.Width > 0 && rect.Height > 0 && ActualWidth > 0 && ActualHeight > 0)
				ZoomFactor = 100 * Math.Min(ActualWidth / rect.Width, ActualHeight / rect.Height);
		}

		public void ClearAll()
		{
			Nodes.Clear();
			Links.Clear();
		}

		/// <summary>
		/// The body is empty in this stub, so nothing is resized, whereas MindFusion's method
		/// resizes the diagram's bounds to enclose all items plus the margin.
		/// </summary>
		public void ResizeToFitItems(double margin) { }

		/// <summary>The top node whose bounds hold the point, or null.</summary>
		public DiagramNode GetNodeAt(Point point)
		{
			return Nodes.LastOrDefault(n => n.Bounds.Contains(point));
		}

		/// <summary>Writes the nodes' bounds and texts and the links between them.</summary>
		public void SaveToXml(string fileName)
		{
			// Only node bounds, node texts and link end indexes are written here, whereas
			// MindFusion's SaveToXml keeps the whole diagram, including item styles and what
			// custom items write in their own SaveToXml.
			var document = new XmlDocument();
			XmlElement root = document.CreateElement("Diagram");
			document.AppendChild(root);
			foreach (DiagramNode node in Nodes)
			{
				XmlElement e = document.CreateElement("Node");
				e.SetAttribute("Bounds", node.Bounds.ToString(System.Globalization.CultureInfo.InvariantCulture));
				e.SetAttribute("Text", (node as ShapeNode)?.Text ?? "");
				root.AppendChild(e);
			}
			foreach (DiagramLink link in Links)
			{
				XmlElement e = document.CreateElement("Link");
				e.SetAttribute("Origin", Nodes.IndexOf(link.Origin).ToString());
				e.SetAttribute("Destination", Nodes.IndexOf(link.Destination).ToString());
				root.AppendChild(e);
			}
			document.Save(fileName);
		}

		public void LoadFromXml(string fileName)
		{
			var document = new XmlDocument();
			document.Load(fileName);
			ClearAll();
			// Every node comes back as a ShapeNode with the current DefaultShape, and links get no
			// head shape or brush, whereas MindFusion rebuilds each item as its saved class.
			foreach (XmlElement e in document.DocumentElement.GetElementsByTagName("Node"))
				Add(new ShapeNode { Bounds = Rect.Parse(e.GetAttribute("Bounds")), Text = e.GetAttribute("Text"), Shape = DefaultShape });
			foreach (XmlElement e in document.DocumentElement.GetElementsByTagName("Link"))
				Add(new DiagramLink { Origin = Nodes[int.Parse(e.GetAttribute("Origin"))], Destination = Nodes[int.Parse(e.GetAttribute("Destination"))] });
		}
	}

	/// <summary>Shows a diagram in small.</summary>
	public class Overview : Control
	{
		public Diagram Document { get; set; }
	}
}

namespace MindFusion.Diagramming.Wpf.Behaviors
{
	public class BehaviorBase
	{
		protected BehaviorBase(Diagram diagram)
		{
			Diagram = diagram;
		}

		public Diagram Diagram { get; private set; }
	}

	/// <summary>Draws nodes of the class CreateNode gives.</summary>
	public class DrawNodesBehavior : BehaviorBase
	{
		public DrawNodesBehavior(Diagram diagram) : base(diagram) { }

		protected virtual DiagramNode CreateNode()
		{
			return new ShapeNode();
		}

		public virtual InteractionState StartDraw(Point point)
		{
			return new InteractionState();
		}
	}
}

namespace MindFusion.Diagramming.Wpf.Layout
{
	public enum Orientation { Horizontal, Vertical }
	public enum TreeLayoutType { Centered, Radial }

	public delegate void LayoutNodeDelegate(object node, Rect oldBounds);
	public delegate void LayoutLinkDelegate(object link);
	public delegate bool CustomLayoutDelegate(Diagram diagram, IEnumerable items);

	/// <summary>A layout keeps its settings; Arrange reports that it ran.</summary>
	public abstract class LayoutBase
	{
		public LayoutNodeDelegate LayoutNode { get; set; }
		public LayoutLinkDelegate LayoutLink { get; set; }

		public virtual bool Arrange(Diagram diagram)
		{
			return Arrange(diagram, null);
		}

		public virtual bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			// Nothing moves, and LayoutNode and LayoutLink are never called, whereas MindFusion's
			// layouts reposition the diagram's nodes and links.
			return true;
		}
	}

	public class TreeLayout : LayoutBase
	{
		public TreeLayoutType Type { get; set; }
		public bool IgnoreLinkDirection { get; set; }
	}

	public class CircularLayout : LayoutBase
	{
		public double Radius { get; set; }
	}

	public class AnnealLayout : LayoutBase
	{
		public double CrossingLinksCost { get; set; }
	}

	public class LayeredLayout : LayoutBase
	{
		public Orientation Orientation { get; set; }
		public bool IgnoreNodeSize { get; set; }
		public bool StraightenLongLinks { get; set; }
	}

	public class OrthogonalLayout : LayoutBase { }

	public class CompositeLayout : LayoutBase
	{
		public bool RotateSubgraphs { get; set; }
		public bool EmphasizeTrees { get; set; }
		public MindFusion.Layout.PartitionMethod PartitionMethod { get; set; }
		public TreeLayout SubtreeLayout { get; set; }
		public LayoutBase SubgraphLayout { get; set; }
		public LayoutBase MasterLayout { get; set; }
		public CustomLayoutDelegate CustomLayout { get; set; }
		public List<IEnumerable> CustomPartition { get; set; }
		public int DesiredSubgraphSize { get; set; }
	}
}
