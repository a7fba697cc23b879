// Part of the MindFusion.Diagramming stand-in: what programs need to write node classes and mouse
// behaviors of their own: the drawing surface nodes draw on, the overridable steps of creating,
// changing, drawing and saving a node, and the interaction a behavior hands back.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace MindFusion.Drawing
{
	/// <summary>The surface a node draws itself on, in document units.</summary>
	public interface IGraphics : IDisposable
	{
		void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height);
		void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2);
		void DrawString(string text, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle);
	}
}

namespace MindFusion.Diagramming
{
	/// <summary>An IGraphics over the stand-in's drawing surfaces (screen, image, PDF, SVG).</summary>
	internal class CanvasGraphics : MindFusion.Drawing.IGraphics
	{
		internal readonly ICanvas Canvas;

		public CanvasGraphics(ICanvas canvas)
		{
			Canvas = canvas;
		}

		public void Dispose()
		{
		}

		public void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height)
		{
			using (var path = new GraphicsPath())
			{
				path.AddRectangle(new RectangleF(x, y, width, height));
				Canvas.DrawPath(path, pen.Color, pen.Width);
			}
		}

		public void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2)
		{
			using (var path = new GraphicsPath())
			{
				path.AddLine(x1, y1, x2, y2);
				Canvas.DrawPath(path, pen.Color, pen.Width);
			}
		}

		public void DrawString(string text, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle)
		{
			Color color = (brush as System.Drawing.SolidBrush)?.Color ?? Color.Black;
			var format = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near };
			foreach (TextRun run in TextLayout.Layout(text, false, font, color, layoutRectangle, null, format))
				Canvas.DrawText(run);
		}
	}

	/// <summary>How an item is being drawn.</summary>
	public class RenderOptions
	{
	}

	/// <summary>What a node's binary saving and loading share.</summary>
	public class PersistContext
	{
	}

	/// <summary>Writes and reads a node's values as child elements of its XML element.</summary>
	public class XmlPersistContext : PersistContext
	{
		static XmlElement Child(string name, XmlElement parent)
		{
			return parent[name];
		}

		public void WriteString(string value, string name, XmlElement parent)
		{
			XmlElement e = parent.OwnerDocument.CreateElement(name);
			e.InnerText = value ?? "";
			parent.AppendChild(e);
		}

		public string ReadString(string name, XmlElement parent)
		{
			return Child(name, parent)?.InnerText;
		}

		public void WriteBool(bool value, string name, XmlElement parent)
		{
			WriteString(XmlConvert.ToString(value), name, parent);
		}

		public void WriteInt(int value, string name, XmlElement parent)
		{
			WriteString(XmlConvert.ToString(value), name, parent);
		}

		public int ReadInt(string name, XmlElement parent)
		{
			return XmlConvert.ToInt32(ReadString(name, parent));
		}

		public bool ReadBool(string name, XmlElement parent)
		{
			return XmlConvert.ToBoolean(ReadString(name, parent));
		}

		public void WriteFloat(float value, string name, XmlElement parent)
		{
			WriteString(XmlConvert.ToString(value), name, parent);
		}

		public float ReadFloat(string name, XmlElement parent)
		{
			return XmlConvert.ToSingle(ReadString(name, parent));
		}
	}

	/// <summary>A handle of a node; Index 0-3 are the corners from top left clockwise, 4-7 the sides' middles, 8 moves.</summary>
	public class AdjustmentHandle
	{
		public AdjustmentHandle(int index)
		{
			Index = index;
		}

		public int Index { get; private set; }
	}

	/// <summary>A node's handles, numbered as AdjustmentHandle numbers them, then rotate.</summary>
	public enum EHandleId
	{
		eUnknown = -1,
		eTopLeft,
		eTopRight,
		eBottomRight,
		eBottomLeft,
		eTopCenter,
		eRightCenter,
		eBottomCenter,
		eLeftCenter,
		eMoveHandle,
		eRotateHandle
	}

	/// <summary>A handle of a node, named by its EHandleId; the default hit test hands these back.</summary>
	public class NodeAdjustmentHandle : AdjustmentHandle
	{
		public NodeAdjustmentHandle(EHandleId handleId)
			: base((int)handleId)
		{
		}

		public NodeAdjustmentHandle(int handleIndex)
			: base(handleIndex)
		{
		}

		public EHandleId HandleType
		{
			get { return (EHandleId)Index; }
		}
	}

	public enum Action
	{
		None,
		Create,
		Modify
	}

	/// <summary>What a mouse press starts: creating an item, changing it through a handle, or nothing.</summary>
	public class InteractionState
	{
		public InteractionState(DiagramItem item, AdjustmentHandle adjustmentHandle, Action action)
		{
			Item = item;
			AdjustmentHandle = adjustmentHandle;
			Action = action;
		}

		public DiagramItem Item { get; private set; }
		public AdjustmentHandle AdjustmentHandle { get; private set; }
		public Action Action { get; private set; }
	}

	public abstract partial class DiagramNode
	{
		protected DiagramNode() : this(0, 0, 0, 0)
		{
		}

		/// <summary>A copy of the node's place and look.</summary>
		protected DiagramNode(DiagramNode copyFrom) : this(copyFrom.Bounds.X, copyFrom.Bounds.Y, copyFrom.Bounds.Width, copyFrom.Bounds.Height)
		{
			Text = copyFrom.Text;
			Pen = copyFrom.Pen;
			Brush = copyFrom.Brush;
			Font = copyFrom.OwnFont;
			handlesStyle = copyFrom.handlesStyle;
		}

		/// <summary>The node's handles; the diagram's style for its kind of node until set.</summary>
		public HandlesStyle HandlesStyle
		{
			get { return handlesStyle ?? (this is TableNode ? Parent?.TableHandlesStyle : Parent?.ShapeHandlesStyle) ?? HandlesStyle.SquareHandles; }
			set { handlesStyle = value; }
		}
		HandlesStyle? handlesStyle;

		internal bool IsCustom
		{
			get { return GetType().Assembly != typeof(DiagramNode).Assembly; }
		}

		internal override void Draw(ICanvas canvas)
		{
			Draw(new CanvasGraphics(canvas), new RenderOptions());
		}

		internal override void DrawShadow(ICanvas canvas)
		{
			DrawShadow(new CanvasGraphics(canvas), new RenderOptions());
		}

		/// <summary>Draws the node; a node class of a program overrides it.</summary>
		public virtual void Draw(MindFusion.Drawing.IGraphics graphics, RenderOptions options)
		{
		}

		public virtual void DrawShadow(MindFusion.Drawing.IGraphics graphics, RenderOptions options)
		{
			var surface = graphics as CanvasGraphics;
			if (surface != null)
				FillShadow(surface.Canvas);
		}

		/// <summary>Draws the square handles of the selected node.</summary>
		public virtual void DrawHandles(MindFusion.Drawing.IGraphics graphics, HandlesVisualStyle style, RenderOptions options)
		{
			using (System.Drawing.Pen pen = style.HandlePen.CreateGdiPen())
				for (int i = 0; i < 8; i++)
				{
					RectangleF h = HandleRect(Bounds, i, Parent?.AdjustmentHandlesSize ?? 2);
					graphics.DrawRectangle(pen, h.X, h.Y, h.Width, h.Height);
				}
		}

		/// <summary>The handle 0-3 corners clockwise from top left, 4-7 the sides' middles.</summary>
		internal static RectangleF HandleRect(RectangleF b, int i, float size)
		{
			float[] xs = { b.Left, b.Right, b.Right, b.Left, b.Left + b.Width / 2, b.Right, b.Left + b.Width / 2, b.Left };
			float[] ys = { b.Top, b.Top, b.Bottom, b.Bottom, b.Top, b.Top + b.Height / 2, b.Bottom, b.Top + b.Height / 2 };
			return new RectangleF(xs[i] - size / 2, ys[i] - size / 2, size, size);
		}

		/// <summary>The handle of the selected node at the point, or null.</summary>
		public virtual AdjustmentHandle HitTestHandle(PointF point)
		{
			if (!Selected)
				return null;
			for (int i = 0; i < 8; i++)
				if (HandleRect(Bounds, i, Parent?.AdjustmentHandlesSize ?? 2).Contains(point))
					return new NodeAdjustmentHandle(i);
			return HitTest(point) ? new NodeAdjustmentHandle(EHandleId.eMoveHandle) : null;
		}

		protected virtual bool AllowCreate(PointF point, InteractionState state)
		{
			return true;
		}

		protected virtual bool AllowModify(PointF point, InteractionState state)
		{
			return true;
		}

		// Where the user started drawing the node, and the bounds it had before.
		PointF createStart;
		RectangleF createBounds;

		protected virtual void StartCreate(PointF startPoint)
		{
			createStart = startPoint;
			createBounds = Bounds;
		}

		/// <summary>Gives the node the dragged rectangle; a click keeps the size the node had.</summary>
		protected virtual void CompleteCreate(PointF endPoint)
		{
			RectangleF dragged = RectangleF.FromLTRB(Math.Min(createStart.X, endPoint.X), Math.Min(createStart.Y, endPoint.Y),
				Math.Max(createStart.X, endPoint.X), Math.Max(createStart.Y, endPoint.Y));
			if (dragged.Width >= 1 || dragged.Height >= 1)
				Bounds = dragged;
			else if (createBounds.IsEmpty)
				Bounds = new RectangleF(createStart, SizeF.Empty);
			else
				Bounds = createBounds;
		}

		internal bool CanCreate(PointF point, InteractionState state) { return AllowCreate(point, state); }
		internal bool CanModify(PointF point, InteractionState state) { return AllowModify(point, state); }
		internal void BeginCreate(PointF point) { StartCreate(point); }
		internal void EndCreate(PointF point) { CompleteCreate(point); }

		protected virtual void SaveTo(BinaryWriter writer, PersistContext context)
		{
			writer.Write(XmlValues.Rect(Bounds));
			writer.Write(Text);
			writer.Write(Pen != null);
			if (Pen != null)
			{
				writer.Write(Pen.Color.ToArgb());
				writer.Write(Pen.Width);
			}
			writer.Write(XmlValues.Brush("Brush", Brush)?.ToString() ?? "");
			writer.Write(OwnFont != null);
			if (OwnFont != null)
			{
				writer.Write(OwnFont.FontFamily.Name);
				writer.Write(OwnFont.Size);
				writer.Write((int)OwnFont.Style);
				writer.Write((int)OwnFont.Unit);
			}
		}

		protected virtual void LoadFrom(BinaryReader reader, PersistContext context)
		{
			Bounds = XmlValues.Rect(reader.ReadString());
			Text = reader.ReadString();
			if (reader.ReadBoolean())
				Pen = new MindFusion.Drawing.Pen(Color.FromArgb(reader.ReadInt32()), reader.ReadSingle());
			string brush = reader.ReadString();
			Brush = brush.Length > 0 ? XmlValues.Brush(XElement.Parse(brush)) : null;
			if (reader.ReadBoolean())
				Font = new Font(reader.ReadString(), reader.ReadSingle(), (FontStyle)reader.ReadInt32(), (GraphicsUnit)reader.ReadInt32());
		}

		protected virtual void SaveToXml(XmlElement element, XmlPersistContext context)
		{
			context.WriteString(XmlValues.Rect(Bounds), "Bounds", element);
			context.WriteString(Text, "Text", element);
			if (Pen != null)
			{
				context.WriteString(XmlValues.Color(Pen.Color), "PenColor", element);
				context.WriteFloat(Pen.Width, "PenWidth", element);
			}
			XElement brush = XmlValues.Brush("Brush", Brush);
			if (brush != null)
				context.WriteString(brush.ToString(), "Brush", element);
			context.WriteBool(Visible, "Visible", element);
			context.WriteBool(Locked, "Locked", element);
		}

		protected virtual void LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			Bounds = XmlValues.Rect(context.ReadString("Bounds", element));
			Text = context.ReadString("Text", element);
			if (element["PenColor"] != null)
				Pen = new MindFusion.Drawing.Pen(XmlValues.Color(context.ReadString("PenColor", element)), context.ReadFloat("PenWidth", element));
			if (element["Brush"] != null)
				Brush = XmlValues.Brush(XElement.Parse(context.ReadString("Brush", element)));
			if (element["Visible"] != null)
				Visible = context.ReadBool("Visible", element);
			if (element["Locked"] != null)
				Locked = context.ReadBool("Locked", element);
		}

		internal void Save(BinaryWriter writer) { SaveTo(writer, new PersistContext()); }
		internal void Load(BinaryReader reader) { LoadFrom(reader, new PersistContext()); }

		/// <summary>A node of a program's class as XML: its class, and what its SaveToXml writes.</summary>
		internal XElement ToCustomXml()
		{
			var document = new XmlDocument();
			XmlElement element = document.CreateElement("Node");
			element.SetAttribute("Class", Diagram.ClassName(GetType()));
			document.AppendChild(element);
			SaveToXml(element, new XmlPersistContext());
			return XElement.Parse(element.OuterXml);
		}

		/// <summary>A node of a program's class, made by its class and filled by its LoadFromXml.</summary>
		internal static DiagramNode FromCustomXml(XElement xml, Diagram diagram)
		{
			var document = new XmlDocument();
			document.LoadXml(xml.ToString());
			DiagramNode node = Create(Diagram.ClassType((string)xml.Attribute("Class")), diagram);
			node.LoadFromXml(document.DocumentElement, new XmlPersistContext());
			return node;
		}

		/// <summary>A node of the class, through its constructor taking the diagram, else its parameterless one.</summary>
		internal static DiagramNode Create(Type type, Diagram diagram)
		{
			return type.GetConstructor(new[] { typeof(Diagram) }) != null
				? (DiagramNode)Activator.CreateInstance(type, diagram)
				: (DiagramNode)Activator.CreateInstance(type, true);
		}
	}
}

namespace MindFusion.Diagramming.WinForms
{
	/// <summary>The cursor a behavior asks for.</summary>
	public enum CursorHint
	{
		Pointer,
		Move,
		Rotate,
		ResizeDiagonal1,
		ResizeDiagonal2,
		ResizeVertical,
		ResizeHorizontal
	}
}

namespace MindFusion.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// A program's own handling of the mouse in a view: the cursor to show, and what a press starts.
	/// Install it as the view's CustomBehavior.
	/// </summary>
	public abstract class BehaviorBase
	{
		readonly DiagramView view;

		protected BehaviorBase(DiagramView view)
		{
			this.view = view;
		}

		public Diagram Diagram
		{
			get { return view.Diagram; }
		}

		public virtual CursorHint SetMouseCursor(PointF currentPoint, out bool startInteraction)
		{
			startInteraction = false;
			return CursorHint.Pointer;
		}

		public virtual InteractionState StartDraw(PointF startPoint)
		{
			return new InteractionState(null, null, Action.None);
		}
	}
}
