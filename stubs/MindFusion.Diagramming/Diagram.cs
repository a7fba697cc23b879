// Part of the MindFusion.Diagramming stand-in: the diagram, which holds the items, draws them and
// raises DrawBackground with a Graphics already in document units (millimetres).
using System;
using System.Drawing;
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

		public DiagramNode Node { get; private set; }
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

		public ShapeNode CreateShapeNode(float x, float y, float width, float height)
		{
			return Add(new ShapeNode(x, y, width, height));
		}

		public TableNode CreateTableNode(float x, float y, float width, float height)
		{
			return Add(diagram.CreateTable(new RectangleF(x, y, width, height)));
		}

		public ContainerNode CreateContainerNode(float x, float y, float width, float height)
		{
			return Add(new ContainerNode(x, y, width, height));
		}

		public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
		{
			return Add(new DiagramLink(origin, destination));
		}
	}

	public class Diagram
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
				Invalidate();
			};
			Items.Removed = item =>
			{
				item.Parent = null;
				if (item is DiagramNode)
					Nodes.Remove((DiagramNode)item);
				if (item is DiagramLink)
					Links.Remove((DiagramLink)item);
				Invalidate();
			};
			Nodes.Added = node => { if (!Items.Contains(node)) Items.Add(node); };
			Nodes.Removed = node => Items.Remove(node);
			Links.Added = link => { if (!Items.Contains(link)) Items.Add(link); };
			Links.Removed = link => Items.Remove(link);
		}

		/// <summary>Text centred both ways, the default TextFormat.</summary>
		internal static readonly StringFormat CenteredText =
			new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
		const int TableRowCount = 4;

		public Factory Factory { get; private set; }
		public MindFusion.Drawing.Brush BackBrush { get; set; } = new MindFusion.Drawing.SolidBrush(Color.White);
		public CellFrameStyle CellFrameStyle { get; set; }
		/// <summary>The number of columns of new tables.</summary>
		public int TableColumnCount { get; set; } = 2;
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

		internal TableNode CreateTable(RectangleF bounds)
		{
			var table = new TableNode(bounds.X, bounds.Y, bounds.Width, bounds.Height, TableColumnCount, TableRowCount);
			if (TableNodeStyle.Brush != null)
				table.Brush = TableNodeStyle.Brush;
			table.Scrollable = TablesScrollable;
			return table;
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
			set { font = value; Invalidate(); }
		}

		/// <summary>Raised each time the background is drawn: on screen, in images and in exports.</summary>
		public event EventHandler<DiagramEventArgs> DrawBackground;

		/// <summary>Raised when something shown has changed.</summary>
		internal event EventHandler Changed;

		internal void Invalidate()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The area the diagram covers: its origin and all its items, with a margin.</summary>
		internal RectangleF GetContentBounds()
		{
			RectangleF r = new RectangleF(0, 0, 1, 1);
			foreach (DiagramItem item in Items)
				r = RectangleF.Union(r, item.GetBounds());
			r.Width += Margin;
			r.Height += Margin;
			return r;
		}

		internal void Draw(ICanvas canvas, RectangleF bounds)
		{
			using (var background = new GraphicsPath())
			{
				background.AddRectangle(bounds);
				canvas.FillPath(background, BackBrush);
			}
			if (DrawBackground != null)
				canvas.DrawCustom(bounds, g => DrawBackground(this, new DiagramEventArgs(g)));
			foreach (DiagramItem item in Items)
				item.DrawShadow(canvas);
			foreach (DiagramItem item in Items)
				item.Draw(canvas);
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
