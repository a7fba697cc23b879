// Part of the MindFusion.Diagramming stand-in: the diagram, which holds the items, draws them and
// raises DrawBackground with a Graphics already in document units (millimetres).
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming
{
	public class DiagramEventArgs : EventArgs
	{
		public DiagramEventArgs(Graphics graphics)
		{
			Graphics = graphics;
		}

		public Graphics Graphics { get; private set; }
	}

	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(DiagramNode node)
		{
			Node = node;
		}

		internal NodeEventArgs(DiagramNode node, System.Windows.Forms.MouseButtons button, PointF position)
		{
			Node = node;
			MouseButton = button;
			MousePosition = position;
		}

		public DiagramNode Node { get; private set; }
		/// <summary>The button of the click that raised the event.</summary>
		public System.Windows.Forms.MouseButtons MouseButton { get; private set; }
		/// <summary>Where the click was, in document units.</summary>
		public PointF MousePosition { get; private set; }
	}

	/// <summary>
	/// The older name of the node event handler type: it converts to EventHandler&lt;NodeEventArgs&gt;,
	/// so handlers wired in either form are called.
	/// </summary>
	public sealed class NodeEventHandler
	{
		readonly EventHandler<NodeEventArgs> handler;

		public NodeEventHandler(EventHandler<NodeEventArgs> handler)
		{
			this.handler = handler;
		}

		public static implicit operator EventHandler<NodeEventArgs>(NodeEventHandler h)
		{
			return h.handler;
		}
	}

	public class DrawAnchorPointEventArgs : EventArgs
	{
		internal DrawAnchorPointEventArgs(Graphics graphics, AnchorPattern pattern, int index, PointF location)
		{
			Graphics = graphics;
			AnchorPattern = pattern;
			AnchorIndex = index;
			Location = location;
		}

		public Graphics Graphics { get; private set; }
		public AnchorPattern AnchorPattern { get; private set; }
		public int AnchorIndex { get; private set; }
		public PointF Location { get; private set; }
	}

	public delegate void DrawAnchorPointEventHandler(object sender, DrawAnchorPointEventArgs e);

	public class DrawLinkEventArgs : EventArgs
	{
		internal DrawLinkEventArgs(Graphics graphics, DiagramLink link)
		{
			Graphics = graphics;
			Link = link;
			Points = new PointCollection(link.GetPoints());
		}

		public Graphics Graphics { get; private set; }
		public DiagramLink Link { get; private set; }
		public PointCollection Points { get; private set; }
	}

	public delegate void DrawLinkEventHandler(object sender, DrawLinkEventArgs e);
	public delegate void LinkValidationEventHandler(object sender, LinkValidationEventArgs e);

	public enum ShowAnchors { Always, None }
	public enum LinkStyle { Polyline, CurveStraight }
	public enum CustomDraw { None, After }

	/// <summary>Asks whether a node may be deleted; Cancel keeps it.</summary>
	public class NodeValidationEventArgs : NodeEventArgs
	{
		public NodeValidationEventArgs(DiagramNode node) : base(node)
		{
		}

		public bool Cancel { get; set; }
	}

	/// <summary>Asks whether a link may be made or deleted; Cancel refuses.</summary>
	public class LinkValidationEventArgs : LinkEventArgs
	{
		public LinkValidationEventArgs(DiagramLink link) : base(link)
		{
		}

		public bool Cancel { get; set; }
		public DiagramNode Origin { get { return Link.Origin; } }
		public DiagramNode Destination { get { return Link.Destination; } }
	}

	public class CellEventArgs : EventArgs
	{
		public CellEventArgs(TableNode table, int column, int row)
		{
			Table = table;
			Column = column;
			Row = row;
		}

		public TableNode Table { get; private set; }
		public int Column { get; private set; }
		public int Row { get; private set; }

		public TableNode.Cell Cell
		{
			get { return Table[Column, Row]; }
		}
	}

	/// <summary>
	/// The older name of the DrawBackground handler type: it converts to the event's
	/// EventHandler&lt;DiagramEventArgs&gt;, so handlers wired in either form are called.
	/// </summary>
	public sealed class DiagramEventHandler
	{
		readonly EventHandler<DiagramEventArgs> handler;

		public DiagramEventHandler(EventHandler<DiagramEventArgs> handler)
		{
			this.handler = handler;
		}

		public static implicit operator EventHandler<DiagramEventArgs>(DiagramEventHandler h)
		{
			return h.handler;
		}
	}

	/// <summary>Creates items and adds them to its diagram.</summary>
	public class Factory
	{
		readonly Diagram diagram;

		internal Factory(Diagram diagram)
		{
			this.diagram = diagram;
		}

		T Add<T>(T item) where T : DiagramItem
		{
			diagram.Items.Add(item);
			return item;
		}

		/// <summary>A node of the diagram's default shape and style.</summary>
		public ShapeNode CreateShapeNode(float x, float y, float width, float height)
		{
			return Add(new ShapeNode(diagram) { Bounds = new RectangleF(x, y, width, height) });
		}

		public ShapeNode CreateShapeNode(RectangleF bounds)
		{
			return CreateShapeNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		public ShapeNode CreateShapeNode(float x, float y, float width, float height, Shape shape)
		{
			ShapeNode node = CreateShapeNode(x, y, width, height);
			node.Shape = shape;
			return node;
		}

		/// <summary>The group of nodes that follow the main node.</summary>
		public Group CreateGroup(DiagramNode mainItem)
		{
			if (mainItem.SubordinateGroup == null)
				mainItem.SubordinateGroup = new Group(mainItem);
			return mainItem.SubordinateGroup;
		}

		public TableNode CreateTableNode(float x, float y, float width, float height)
		{
			return Add(new TableNode(diagram) { Bounds = new RectangleF(x, y, width, height) });
		}

		public ContainerNode CreateContainerNode(float x, float y, float width, float height)
		{
			return Add(new ContainerNode(x, y, width, height));
		}

		public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
		{
			return Add(new DiagramLink(diagram, origin, destination));
		}
	}

	public enum SelectionStyle
	{
		SemiTransparentRectangle
	}

	/// <summary>The items the user has selected.</summary>
	public class Selection
	{
		public Selection()
		{
			Items = new DiagramItemCollection();
		}

		public DiagramItemCollection Items { get; private set; }
		public SelectionStyle Style { get; set; }

		public void Clear()
		{
			Items.Clear();
		}

		/// <summary>Makes the item the only selected one.</summary>
		public void Change(DiagramItem item)
		{
			Clear();
			Items.Add(item);
		}
	}

	public enum ShadowsStyle
	{
		OneLevel
	}

	/// <summary>How a selected node's handles look; Custom leaves drawing and finding them to the node.</summary>
	public enum HandlesStyle
	{
		SquareHandles,
		HatchHandles,
		MoveOnly,
		InvisibleSquares,
		InvisibleMove,
		InplaceSegmentMove,
		Custom,
		None
	}

	/// <summary>How Route lays links out.</summary>
	public class RoutingOptions
	{
		public Orientation StartOrientation { get; set; }
		public Orientation EndOrientation { get; set; }
	}

	public enum SnapToAnchor
	{
		OnCreate,
		OnCreateOrModify
	}

	public enum TableConnectionStyle
	{
		Table
	}

	public enum SaveToStringFormat
	{
		Binary,
		Xml
	}

	/// <summary>Defaults of the diagram's items: the font and the shadows.</summary>
	public class DiagramStyle
	{
		readonly Diagram diagram;
		string fontFamily = "Microsoft Sans Serif";
		float fontSize = 2.9f;
		GraphicsUnit fontUnit = GraphicsUnit.World;

		internal DiagramStyle(Diagram diagram)
		{
			this.diagram = diagram;
			ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(90, Color.Black));
		}

		public string FontFamily
		{
			get { return fontFamily; }
			set { fontFamily = value; diagram.Font = new Font(fontFamily, fontSize, FontStyle.Regular, fontUnit); }
		}

		public float FontSize
		{
			get { return fontSize; }
			set { fontSize = value; diagram.Font = new Font(fontFamily, fontSize, FontStyle.Regular, fontUnit); }
		}

		public GraphicsUnit FontUnit
		{
			get { return fontUnit; }
			set { fontUnit = value; diagram.Font = new Font(fontFamily, fontSize, FontStyle.Regular, fontUnit); }
		}

		/// <summary>The shadow of nodes that have none of their own.</summary>
		public MindFusion.Drawing.Brush ShadowBrush { get; set; }

		/// <summary>Effects drawn over every shape node.</summary>
		public List<NodeEffect> NodeEffects { get; private set; } = new List<NodeEffect>();
	}

	/// <summary>Something drawn over a node's interior.</summary>
	public abstract class NodeEffect
	{
		internal abstract void Draw(ICanvas canvas, GraphicsPath outline);
	}

	public enum GlassEffectType
	{
		Type1,
		Type2
	}

	/// <summary>A glossy light falling from the top of the node.</summary>
	public class GlassEffect : NodeEffect
	{
		public GlassEffectType Type { get; set; }

		internal override void Draw(ICanvas canvas, GraphicsPath outline)
		{
			// Type1 fades over the whole height; Type2 is a brighter gloss on the upper half.
			RectangleF b = outline.GetBounds();
			if (Type == GlassEffectType.Type2)
				b.Height /= 2;
			using (var gloss = new GraphicsPath())
			using (var region = new Region(outline))
			{
				region.Intersect(b);
				foreach (RectangleF r in region.GetRegionScans(new Matrix()))
					gloss.AddRectangle(r);
				canvas.FillPath(gloss, new MindFusion.Drawing.LinearGradientBrush(Color.FromArgb(Type == GlassEffectType.Type2 ? 150 : 110, Color.White),
					Color.FromArgb(10, Color.White), 90));
			}
		}
	}

	/// <summary>Defaults of new shape nodes.</summary>
	public class ShapeNodeStyle
	{
		public MindFusion.Drawing.Brush Brush { get; set; }
	}

	/// <summary>Defaults of new links.</summary>
	public class DiagramLinkStyle
	{
		public MindFusion.Drawing.Brush Brush { get; set; } = new MindFusion.Drawing.SolidBrush(Color.Black);
	}

	public class HandlesVisualStyle
	{
		public MindFusion.Drawing.Brush HandleBrush { get; set; } = new MindFusion.Drawing.SolidBrush(Color.Gray);
		public MindFusion.Drawing.Pen HandlePen { get; set; } = new MindFusion.Drawing.Pen(Color.Black, 0);
	}

	public partial class Diagram
	{
		const float Margin = 5;
		Font font = new Font("Microsoft Sans Serif", 2.9f, FontStyle.Regular, GraphicsUnit.World);

		public Diagram()
		{
			Factory = new Factory(this);
			Items = new DiagramItemCollection();
			Nodes = new DiagramNodeCollection();
			Links = new DiagramLinkCollection();
			// Items holds every item in drawing order; Nodes and Links follow it.
			Items.Added = item =>
			{
				item.Parent = this;
				if (item is DiagramNode && !Nodes.Contains((DiagramNode)item))
					Nodes.Add((DiagramNode)item);
				if (item is DiagramLink && !Links.Contains((DiagramLink)item))
					Links.Add((DiagramLink)item);
				Invalidate(true);
			};
			Items.Removed = item =>
			{
				item.Parent = null;
				Selection.Items.Remove(item);
				var node = item as DiagramNode;
				if (node != null)
				{
					Nodes.Remove(node);
					// The node's links go with it, and it leaves the group it was attached to.
					foreach (DiagramLink link in new List<DiagramLink>(Links))
						if (link.Origin == node || link.Destination == node)
							Items.Remove(link);
					foreach (DiagramNode other in Nodes)
						other.SubordinateGroup?.Detach(node);
				}
				var removedLink = item as DiagramLink;
				if (removedLink != null)
				{
					Links.Remove(removedLink);
					LinkDeleted?.Invoke(this, new LinkEventArgs(removedLink));
				}
				Invalidate(true);
			};
			Selection = new Selection();
			Selection.Items.Added = item =>
			{
				if (item is DiagramNode)
					NodeSelected?.Invoke(this, new NodeEventArgs((DiagramNode)item));
				Invalidate(false);
			};
			Selection.Items.Removed = item =>
			{
				if (item is DiagramNode)
					NodeDeselected?.Invoke(this, new NodeEventArgs((DiagramNode)item));
				Invalidate(false);
			};
			DiagramStyle = new DiagramStyle(this);
			Nodes.Added = node => { if (!Items.Contains(node)) Items.Add(node); };
			Nodes.Removed = node => Items.Remove(node);
			Links.Added = link => { if (!Items.Contains(link)) Items.Add(link); };
			Links.Removed = link => Items.Remove(link);
		}

		/// <summary>Text centred both ways, the default TextFormat.</summary>
		internal static readonly StringFormat CenteredText =
			new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

		public Factory Factory { get; private set; }
		public MindFusion.Drawing.Brush BackBrush { get; set; } = new MindFusion.Drawing.SolidBrush(Color.White);
		public CellFrameStyle CellFrameStyle { get; set; }
		/// <summary>The number of columns of new tables.</summary>
		public int TableColumnCount { get; set; } = 2;
		public int TableRowCount { get; set; } = 4;
		public float TableRowHeight { get; set; } = 6;
		public string TableCaption { get; set; } = "";
		public float TableCaptionHeight { get; set; } = 5;
		public TableConnectionStyle TableConnectionStyle { get; set; }
		public HandlesStyle TableHandlesStyle { get; set; }
		public HandlesStyle ShapeHandlesStyle { get; set; }
		public bool ShowDisabledHandles { get; set; } = true;
		/// <summary>How disabled handles are drawn when shown.</summary>
		public HandlesVisualStyle DisabledHandlesStyle { get; private set; } = new HandlesVisualStyle();

		public Selection Selection { get; private set; }
		public DiagramStyle DiagramStyle { get; private set; }
		public DiagramLinkStyle DiagramLinkStyle { get; private set; } = new DiagramLinkStyle();
		public ShapeNodeStyle ShapeNodeStyle { get; private set; } = new ShapeNodeStyle();
		public Image BackgroundImage { get; set; }
		public MindFusion.Drawing.ImageAlign BackgroundImageAlign { get; set; }
		public float ShadowOffsetX { get; set; } = 1;
		public float ShadowOffsetY { get; set; } = 1;
		public ShadowsStyle ShadowsStyle { get; set; }

		public RoutingOptions RoutingOptions { get; } = new RoutingOptions();

		/// <summary>Effects drawn over every shape node, beside the diagram style's.</summary>
		public List<NodeEffect> NodeEffects { get; } = new List<NodeEffect>();

		/// <summary>Repaints the views of the diagram.</summary>
		public void Invalidate()
		{
			Invalidate(false);
		}

		public void Invalidate(RectangleF area)
		{
			Invalidate(false);
		}

		/// <summary>The shape of nodes drawn with the mouse.</summary>
		public Shape DefaultShape { get; set; } = Shape.Rectangle;

		// Defaults of new links, and the rules for drawing them.
		public Shape LinkHeadShape { get; set; } = Shape.Triangle;
		public LinkShape LinkShape { get; set; }
		public int LinkSegments { get; set; } = 1;
		public Orientation LinkCascadeOrientation { get; set; }
		public bool AllowLinksRepeat { get; set; } = true;
		public bool AllowSelfLoops { get; set; } = true;
		/// <summary>Links follow their nodes as they move.</summary>
		public bool DynamicLinks { get; set; } = true;
		public SnapToAnchor SnapToAnchor { get; set; }
		/// <summary>Whether the user may drag link ends off their nodes; this stand-in never lets them.</summary>
		public bool LinkEndsMovable { get; set; }
		/// <summary>Whether the user may split link segments; this stand-in never lets them.</summary>
		public bool AllowSplitLinks { get; set; }
		public bool SelectAfterCreate { get; set; } = true;

		/// <summary>Whether the diagram changed since it was last loaded or saved to a string.</summary>
		public bool Dirty { get; private set; }
		/// <summary>The style new tables take.</summary>
		public TableNodeStyle TableNodeStyle { get; private set; } = new TableNodeStyle();
		/// <summary>Whether new tables scroll their rows.</summary>
		public bool TablesScrollable { get; set; }
		/// <summary>How item texts are aligned in their bounds.</summary>
		public StringFormat TextFormat { get; set; } = CenteredText;

		/// <summary>Raised when the user has drawn a node.</summary>
		public event EventHandler<NodeEventArgs> NodeCreated;
		/// <summary>Raised when the user clicks a table cell.</summary>
		public event EventHandler<CellEventArgs> CellClicked;
		/// <summary>Raised when the user clicks a node, with any button.</summary>
		public event EventHandler<NodeEventArgs> NodeClicked;
		/// <summary>Raised when the user has drawn a link.</summary>
		public event EventHandler<LinkEventArgs> LinkCreated;
		/// <summary>Raised when a link leaves the diagram.</summary>
		public event EventHandler<LinkEventArgs> LinkDeleted;
		public event EventHandler<NodeEventArgs> NodeSelected;
		public event EventHandler<NodeEventArgs> NodeDeselected;
		/// <summary>Raised to draw each anchor point of each node on screen.</summary>
		public event DrawAnchorPointEventHandler DrawAnchorPoint;
		/// <summary>Raised after each link is drawn on screen, when LinkCustomDraw is After.</summary>
		public event DrawLinkEventHandler DrawLink;
		/// <summary>Raised before a link the user drew is added; the handler may cancel.</summary>
		public event LinkValidationEventHandler LinkCreating;

		internal bool RaiseLinkCreating(DiagramLink link)
		{
			var e = new LinkValidationEventArgs(link);
			LinkCreating?.Invoke(this, e);
			return !e.Cancel;
		}

		public ShowAnchors ShowAnchors { get; set; }
		public LinkStyle LinkStyle { get; set; }
		public CustomDraw LinkCustomDraw { get; set; }
		public HandlesStyle LinkHandlesStyle { get; set; }
		public bool RouteLinks { get; set; }
		public bool RoundedLinks { get; set; }
		public bool SelectionOnTop { get; set; }
		/// <summary>The length of new links' heads.</summary>
		public float LinkHeadShapeSize { get; set; } = 3;

		/// <summary>The brush of new links.</summary>
		public MindFusion.Drawing.Brush LinkBrush
		{
			get { return DiagramLinkStyle.Brush; }
			set { DiagramLinkStyle.Brush = value; }
		}

		/// <summary>The component the keyboard edits; null ends any editing.</summary>
		public Components.ComponentBase FocusedComponent
		{
			get { return focusedComponent; }
			set { focusedComponent = value; Invalidate(false); }
		}
		Components.ComponentBase focusedComponent;

		/// <summary>A surface to measure text and components on.</summary>
		public MindFusion.Drawing.IGraphics CreateMeasureGraphics()
		{
			return new CanvasGraphics(new GdiCanvas(Graphics.FromImage(new Bitmap(1, 1))));
		}

		static readonly Dictionary<string, Type> itemClasses = new Dictionary<string, Type>();

		/// <summary>Lets files name the item class by className.</summary>
		public static void RegisterItemClass(Type type, string className, int version)
		{
			itemClasses[className] = type;
		}

		internal static string ClassName(Type type)
		{
			return itemClasses.FirstOrDefault(c => c.Value == type).Key ?? type.AssemblyQualifiedName;
		}

		internal static Type ClassType(string name)
		{
			Type type;
			return itemClasses.TryGetValue(name, out type) ? type : Type.GetType(name, true);
		}

		/// <summary>Raised for each node pasted from the clipboard.</summary>
		public event EventHandler<NodeEventArgs> NodePasted;
		/// <summary>Raised after the user has moved or resized a node.</summary>
		public event EventHandler<NodeEventArgs> NodeModified;
		/// <summary>Raised before the user deletes a node; the handler may cancel.</summary>
		public event EventHandler<NodeValidationEventArgs> NodeDeleting;
		/// <summary>Raised before the user deletes a link; the handler may cancel.</summary>
		public event EventHandler<LinkValidationEventArgs> LinkDeleting;

		internal void RaiseNodeModified(DiagramNode node)
		{
			NodeModified?.Invoke(this, new NodeEventArgs(node));
		}

		/// <summary>Whether the handlers let the user delete the item.</summary>
		internal bool CanDelete(DiagramItem item)
		{
			var node = item as DiagramNode;
			if (node != null)
			{
				var e = new NodeValidationEventArgs(node);
				NodeDeleting?.Invoke(this, e);
				return !e.Cancel;
			}
			var link = new LinkValidationEventArgs((DiagramLink)item);
			LinkDeleting?.Invoke(this, link);
			return !link.Cancel;
		}

		/// <summary>The side of a node's square handles.</summary>
		public float AdjustmentHandlesSize { get; } = 2;

		/// <summary>The top node at the point, or within tolerance of its bounds; null where there is none.</summary>
		public DiagramNode GetNodeAt(PointF point, float tolerance)
		{
			for (int i = Nodes.Count - 1; i >= 0; i--)
			{
				RectangleF r = Nodes[i].Bounds;
				r.Inflate(tolerance, tolerance);
				if (r.Contains(point))
					return Nodes[i];
			}
			return null;
		}

		/// <summary>The first node whose Tag equals tag, or null.</summary>
		public DiagramNode FindNode(object tag)
		{
			return Nodes.FirstOrDefault(n => Equals(n.Tag, tag));
		}

		/// <summary>Makes the diagram's area that of its items, with a margin around them.</summary>
		public void ResizeToFitItems(float margin, bool onlyVisible)
		{
			RectangleF? items = null;
			foreach (DiagramItem item in Items)
				items = items.HasValue ? RectangleF.Union(items.Value, item.GetBounds()) : item.GetBounds();
			if (items.HasValue)
			{
				RectangleF r = items.Value;
				r.Inflate(margin, margin);
				fitted = r;
				Invalidate(false);
			}
		}
		RectangleF? fitted;

		/// <summary>Removes every item.</summary>
		public void ClearAll()
		{
			Items.Clear();
			fitted = null;
		}

		internal void NodeMoved(DiagramNode node, float dx, float dy)
		{
			foreach (DiagramLink link in Links)
				if (link.Origin == node || link.Destination == node)
					link.NodeMoved(node, dx, dy);
		}

		/// <summary>Adds copies of the items in xml, moved by dx, dy, as the new selection.</summary>
		internal void Paste(System.Xml.Linq.XElement xml, float dx, float dy)
		{
			Selection.Clear();
			List<DiagramItem> pasted = FromXml(xml);
			foreach (DiagramItem item in pasted)
			{
				(item as DiagramNode)?.Offset(dx, dy);
				(item as DiagramLink)?.Offset(dx, dy);
				Selection.Items.Add(item);
			}
			foreach (DiagramNode node in pasted.OfType<DiagramNode>())
				NodePasted?.Invoke(this, new NodeEventArgs(node));
			Invalidate(true);
		}

		/// <summary>Whether the diagram's rules let a new link join the two nodes.</summary>
		internal bool CanLink(DiagramNode origin, DiagramNode destination)
		{
			if (!origin.AllowOutgoingLinks || !destination.AllowIncomingLinks)
				return false;
			if (origin == destination && !AllowSelfLoops)
				return false;
			if (!AllowLinksRepeat)
				foreach (DiagramLink link in Links)
					if (link.Origin == origin && link.Destination == destination)
						return false;
			return true;
		}

		internal void RaiseLinkCreated(DiagramLink link)
		{
			LinkCreated?.Invoke(this, new LinkEventArgs(link));
		}

		internal void RaiseNodeClicked(DiagramNode node, System.Windows.Forms.MouseButtons button, PointF position)
		{
			NodeClicked?.Invoke(this, new NodeEventArgs(node, button, position));
		}

		internal void RaiseNodeCreated(DiagramNode node)
		{
			NodeCreated?.Invoke(this, new NodeEventArgs(node));
		}

		internal void RaiseCellClicked(TableNode table, int column, int row)
		{
			CellClicked?.Invoke(this, new CellEventArgs(table, column, row));
		}
		public DiagramItemCollection Items { get; private set; }
		public DiagramNodeCollection Nodes { get; private set; }
		public DiagramLinkCollection Links { get; private set; }

		/// <summary>The font of items that have none of their own.</summary>
		public Font Font
		{
			get { return font; }
			set { font = value; Invalidate(true); }
		}

		/// <summary>Raised each time the background is drawn: on screen, in images and in exports.</summary>
		public event EventHandler<DiagramEventArgs> DrawBackground;

		/// <summary>Raised when something shown has changed.</summary>
		internal event EventHandler Changed;

		/// <summary>Tells the views to repaint; dirty when the diagram itself changed.</summary>
		internal void Invalidate(bool dirty)
		{
			Dirty |= dirty;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The area the diagram covers: its origin and all its items, with a margin.</summary>
		internal RectangleF GetContentBounds()
		{
			RectangleF r = fitted ?? new RectangleF(0, 0, 1, 1);
			foreach (DiagramItem item in Items)
				r = RectangleF.Union(r, item.GetBounds());
			if (!fitted.HasValue)
			{
				r.Width += Margin;
				r.Height += Margin;
			}
			return r;
		}

		internal void Draw(ICanvas canvas, RectangleF bounds)
		{
			Draw(canvas, bounds, true, true, true);
		}

		/// <summary>Draws the diagram; without interior, items show only their lines and texts.</summary>
		internal void Draw(ICanvas canvas, RectangleF bounds, bool background, bool shadows, bool interior)
		{
			if (background)
				DrawBackgroundLayer(canvas, bounds);
			if (shadows)
				foreach (DiagramItem item in Items.Where(i => i.Visible))
					item.DrawShadow(canvas);
			ICanvas items = interior ? canvas : new OutlineCanvas(canvas);
			Graphics screen = (canvas as GdiCanvas)?.Graphics;
			foreach (DiagramItem item in Items.Where(i => i.Visible))
			{
				item.Draw(items);
				var link = item as DiagramLink;
				if (screen != null && link != null && LinkCustomDraw == CustomDraw.After)
					DrawLink?.Invoke(this, new DrawLinkEventArgs(screen, link));
				var node = item as DiagramNode;
				if (screen != null && node?.AnchorPattern != null && DrawAnchorPoint != null)
					for (int i = 0; i < node.AnchorPattern.Points.Count; i++)
						DrawAnchorPoint(this, new DrawAnchorPointEventArgs(screen, node.AnchorPattern, i, node.AnchorLocation(i)));
			}
		}

		void DrawBackgroundLayer(ICanvas canvas, RectangleF bounds)
		{
			using (var background = new GraphicsPath())
			{
				background.AddRectangle(bounds);
				canvas.FillPath(background, BackBrush);
				if (BackgroundImage != null)
				{
					if (BackgroundImageAlign == MindFusion.Drawing.ImageAlign.Tile)
						canvas.FillPath(background, new MindFusion.Drawing.TextureBrush(BackgroundImage));
					else
						canvas.DrawCustom(bounds, g => g.DrawImage(BackgroundImage, bounds));
				}
			}
			if (DrawBackground != null)
				canvas.DrawCustom(bounds, g => DrawBackground(this, new DiagramEventArgs(g)));
		}

		/// <summary>A bitmap of the whole diagram at the screen's resolution.</summary>
		public Image CreateImage()
		{
			RectangleF bounds = GetContentBounds();
			const float pixelsPerMm = 96 / 25.4f;
			var image = new Bitmap((int)Math.Ceiling(bounds.Width * pixelsPerMm), (int)Math.Ceiling(bounds.Height * pixelsPerMm));
			using (Graphics g = Graphics.FromImage(image))
			{
				GdiCanvas.MapDocument(g, bounds, pixelsPerMm);
				Draw(new GdiCanvas(g), bounds);
			}
			return image;
		}
	}
}
