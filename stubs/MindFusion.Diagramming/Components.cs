// Part of the MindFusion.Diagramming stand-in: MindFusion.Diagramming.Components, nodes built from
// components (panels, borders, grids, texts and editable texts) that templates describe in XML.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace MindFusion.Diagramming.Components
{
	public class TextEventArgs : EventArgs
	{
		public TextEventArgs(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }
	}

	/// <summary>A part of a composite node: measured, placed in the node and drawn there.</summary>
	public abstract class ComponentBase
	{
		public string Name { get; set; }
		public bool Visible { get; set; } = true;
		public int GridRow { get; set; }
		public int GridColumn { get; set; }

		/// <summary>Where the last layout placed the component, in document units.</summary>
		internal RectangleF Bounds;

		internal virtual IEnumerable<ComponentBase> Children
		{
			get { return Enumerable.Empty<ComponentBase>(); }
		}

		/// <summary>The size the component needs.</summary>
		public virtual SizeF GetDesiredSize(SizeF availableSize, MindFusion.Drawing.IGraphics graphics)
		{
			return SizeF.Empty;
		}

		/// <summary>Layout is worked out again at every drawing, so nothing is kept to invalidate.</summary>
		public void InvalidateLayout()
		{
		}

		internal virtual void Arrange(RectangleF bounds)
		{
			Bounds = bounds;
		}

		internal virtual void Draw(ICanvas canvas)
		{
			foreach (ComponentBase child in Children)
				if (child.Visible)
					child.Draw(canvas);
		}

		/// <summary>The innermost visible component at the point.</summary>
		internal ComponentBase HitTest(PointF point)
		{
			if (!Visible || !Bounds.Contains(point))
				return null;
			foreach (ComponentBase child in Children.Reverse())
			{
				ComponentBase hit = child.HitTest(point);
				if (hit != null)
					return hit;
			}
			return this;
		}
	}

	/// <summary>Children laid over each other, each filling the panel.</summary>
	public class SimplePanel : ComponentBase
	{
		public List<ComponentBase> Components { get; } = new List<ComponentBase>();

		internal override IEnumerable<ComponentBase> Children
		{
			get { return Components; }
		}

		public override SizeF GetDesiredSize(SizeF availableSize, MindFusion.Drawing.IGraphics graphics)
		{
			SizeF size = SizeF.Empty;
			foreach (ComponentBase c in Components.Where(c => c.Visible))
			{
				SizeF s = c.GetDesiredSize(availableSize, graphics);
				size = new SizeF(Math.Max(size.Width, s.Width), Math.Max(size.Height, s.Height));
			}
			return size;
		}

		internal override void Arrange(RectangleF bounds)
		{
			base.Arrange(bounds);
			foreach (ComponentBase c in Components)
				c.Arrange(bounds);
		}
	}

	/// <summary>A frame around one child: background, outline and padding.</summary>
	public class BorderComponent : ComponentBase
	{
		public Pen Pen { get; set; }
		public MindFusion.Drawing.Brush Background { get; set; }
		/// <summary>The space inside the frame: left, top, right, bottom.</summary>
		public float[] Padding { get; set; } = new float[4];
		public ComponentBase Content { get; set; }

		internal override IEnumerable<ComponentBase> Children
		{
			get { return Content != null ? new[] { Content } : Enumerable.Empty<ComponentBase>(); }
		}

		public override SizeF GetDesiredSize(SizeF availableSize, MindFusion.Drawing.IGraphics graphics)
		{
			SizeF inner = Content != null && Content.Visible ? Content.GetDesiredSize(availableSize, graphics) : SizeF.Empty;
			return new SizeF(inner.Width + Padding[0] + Padding[2], inner.Height + Padding[1] + Padding[3]);
		}

		internal override void Arrange(RectangleF bounds)
		{
			base.Arrange(bounds);
			Content?.Arrange(RectangleF.FromLTRB(bounds.Left + Padding[0], bounds.Top + Padding[1],
				bounds.Right - Padding[2], bounds.Bottom - Padding[3]));
		}

		internal override void Draw(ICanvas canvas)
		{
			using (var path = new GraphicsPath())
			{
				RectangleF r = Bounds;
				if (Pen != null && Pen.Alignment == PenAlignment.Inset)
					r.Inflate(-Pen.Width / 2, -Pen.Width / 2);
				path.AddRectangle(r);
				if (Background != null)
					canvas.FillPath(path, Background);
				base.Draw(canvas);
				if (Pen != null)
					canvas.DrawPath(path, Pen.Color, Pen.Width);
			}
		}
	}

	public class GridRow
	{
		/// <summary>"Auto" to fit the row's components, a number of units, or null to share what is left.</summary>
		public string Height { get; set; }
	}

	public class GridColumn
	{
		public string Width { get; set; }
	}

	/// <summary>Components placed in the cells of rows and columns.</summary>
	public class GridPanel : ComponentBase
	{
		public List<GridRow> Rows { get; } = new List<GridRow>();
		public List<GridColumn> Columns { get; } = new List<GridColumn>();
		public List<ComponentBase> Components { get; } = new List<ComponentBase>();

		internal override IEnumerable<ComponentBase> Children
		{
			get { return Components; }
		}

		/// <summary>The size each row (or column) needs: its fixed size, or the largest of its components.</summary>
		float[] Needs(bool rows, MindFusion.Drawing.IGraphics graphics)
		{
			int count = Math.Max(1, rows ? Rows.Count : Columns.Count);
			var needs = new float[count];
			for (int i = 0; i < count; i++)
			{
				string size = SizeOf(rows, i);
				float fixedSize;
				if (size != null && size != "Auto" && float.TryParse(size, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fixedSize))
					needs[i] = fixedSize;
				else
					foreach (ComponentBase c in Components.Where(c => c.Visible && (rows ? c.GridRow : c.GridColumn) == i))
					{
						SizeF s = c.GetDesiredSize(new SizeF(float.PositiveInfinity, float.PositiveInfinity), graphics);
						needs[i] = Math.Max(needs[i], rows ? s.Height : s.Width);
					}
			}
			return needs;
		}

		/// <summary>The row's height or the column's width as written; null for one that is not written.</summary>
		string SizeOf(bool rows, int i)
		{
			return rows ? (i < Rows.Count ? Rows[i].Height : null) : (i < Columns.Count ? Columns[i].Width : null);
		}

		bool Shares(bool rows, int i)
		{
			return SizeOf(rows, i) == null;
		}

		public override SizeF GetDesiredSize(SizeF availableSize, MindFusion.Drawing.IGraphics graphics)
		{
			return new SizeF(Needs(false, graphics).Sum(), Needs(true, graphics).Sum());
		}

		/// <summary>Fixed and fitted rows keep their size; the shared ones split what is left.</summary>
		float[] Starts(bool rows, float start, float length)
		{
			float[] needs = Needs(rows, null);
			int shared = Enumerable.Range(0, needs.Length).Count(i => Shares(rows, i));
			float spare = length - Enumerable.Range(0, needs.Length).Where(i => !Shares(rows, i)).Sum(i => needs[i]);
			var starts = new float[needs.Length + 1];
			starts[0] = start;
			for (int i = 0; i < needs.Length; i++)
				starts[i + 1] = starts[i] + (Shares(rows, i) ? Math.Max(needs[i], spare / shared) : needs[i]);
			return starts;
		}

		internal override void Arrange(RectangleF bounds)
		{
			base.Arrange(bounds);
			float[] tops = Starts(true, bounds.Top, bounds.Height), lefts = Starts(false, bounds.Left, bounds.Width);
			foreach (ComponentBase c in Components)
			{
				int row = Math.Min(c.GridRow, tops.Length - 2), column = Math.Min(c.GridColumn, lefts.Length - 2);
				c.Arrange(RectangleF.FromLTRB(lefts[column], tops[row], lefts[column + 1], tops[row + 1]));
			}
		}
	}

	/// <summary>A text, measured and drawn with its font.</summary>
	public class TextComponent : ComponentBase
	{
		string text = "";

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; OnTextChanged(); }
		}

		public Font Font { get; set; } = new Font("Verdana", 3, GraphicsUnit.World);
		public Color TextColor { get; set; } = Color.Black;
		public StringFormat TextFormat { get; } = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

		public StringAlignment TextAlignment
		{
			get { return TextFormat.Alignment; }
			set { TextFormat.Alignment = value; }
		}

		internal virtual void OnTextChanged()
		{
		}

		public override SizeF GetDesiredSize(SizeF availableSize, MindFusion.Drawing.IGraphics graphics)
		{
			SizeF size = TextLayout.MeasureBlock(text, Font);
			return new SizeF(size.Width + 1, size.Height);
		}

		internal override void Draw(ICanvas canvas)
		{
			foreach (TextRun run in TextLayout.Layout(text, false, Font, TextColor, Bounds, null, TextFormat))
				canvas.DrawText(run);
		}
	}

	/// <summary>A text the user edits in place; TextChanged follows each edit.</summary>
	public class EditComponent : TextComponent, InplaceEditable
	{
		public EditComponent()
		{
			TextFormat.Alignment = StringAlignment.Near;
			TextFormat.LineAlignment = StringAlignment.Near;
		}

		public event EventHandler<TextEventArgs> TextChanged;

		internal override void OnTextChanged()
		{
			TextChanged?.Invoke(this, new TextEventArgs(Text));
		}

		public override SizeF GetDesiredSize(SizeF availableSize, MindFusion.Drawing.IGraphics graphics)
		{
			SizeF size = base.GetDesiredSize(availableSize, graphics);
			return new SizeF(Math.Max(size.Width, 20), Math.Max(size.Height, TextLayout.EmSize(Font) * 1.3f));
		}

		internal override void Draw(ICanvas canvas)
		{
			using (var path = new GraphicsPath())
			{
				path.AddRectangle(Bounds);
				canvas.FillPath(path, new MindFusion.Drawing.SolidBrush(Color.FromArgb(120, Color.White)));
			}
			base.Draw(canvas);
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

	/// <summary>Builds components from their XML description.</summary>
	public static class XmlLoader
	{
		public static ComponentBase Load(string xml)
		{
			return Load(xml, null);
		}

		/// <summary>The components; event attributes name methods of the owner.</summary>
		public static ComponentBase Load(string xml, object eventHandlerOwner)
		{
			return (ComponentBase)Create(XElement.Parse(xml), eventHandlerOwner);
		}

		static object Create(XElement e, object owner)
		{
			object item;
			switch (e.Name.LocalName)
			{
				case "SimplePanel": item = new SimplePanel(); break;
				case "Border": item = new BorderComponent(); break;
				case "GridPanel": item = new GridPanel(); break;
				case "GridRow": item = new GridRow(); break;
				case "GridColumn": item = new GridColumn(); break;
				case "Text": item = new TextComponent(); break;
				case "Edit": item = new EditComponent(); break;
				// Only these seven element names are understood, and any other throws, whereas
				// MindFusion's loader also builds its other components, such as stack panels,
				// images and buttons.
				default: throw new FormatException("Unknown component " + e.Name.LocalName + ".");
			}
			foreach (XAttribute a in e.Attributes())
				Set(item, a.Name.LocalName, a.Value, owner);
			foreach (XElement child in e.Elements())
			{
				if (child.Name.LocalName == "GridPanel.Rows")
					((GridPanel)item).Rows.AddRange(child.Elements().Select(r => (GridRow)Create(r, owner)));
				else if (child.Name.LocalName == "GridPanel.Columns")
					((GridPanel)item).Columns.AddRange(child.Elements().Select(c => (GridColumn)Create(c, owner)));
				else if (item is BorderComponent)
					((BorderComponent)item).Content = (ComponentBase)Create(child, owner);
				else
					((item as SimplePanel)?.Components ?? ((GridPanel)item).Components).Add((ComponentBase)Create(child, owner));
			}
			return item;
		}

		static void Set(object item, string name, string value, object owner)
		{
			EventInfo ev = item.GetType().GetEvent(name);
			if (ev != null)
			{
				if (owner != null)
					ev.AddEventHandler(item, Delegate.CreateDelegate(ev.EventHandlerType, owner,
						owner.GetType().GetMethod(value, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)));
				return;
			}
			PropertyInfo p = item.GetType().GetProperty(name);
			object converted;
			if (p.PropertyType == typeof(Pen))
				converted = new Pen(ColorTranslator.FromHtml(value), 0.2f);
			else if (p.PropertyType == typeof(MindFusion.Drawing.Brush))
				converted = new MindFusion.Drawing.SolidBrush(ColorTranslator.FromHtml(value));
			else if (p.PropertyType == typeof(float[]))
			{
				float[] v = value.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				converted = v.Length == 1 ? new[] { v[0], v[0], v[0], v[0] } : v;
			}
			else if (p.PropertyType == typeof(Font))
				converted = new FontConverter().ConvertFromInvariantString(value);
			else if (p.PropertyType.IsEnum)
				converted = Enum.Parse(p.PropertyType, value);
			else
				converted = Convert.ChangeType(value, p.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
			p.SetValue(item, converted, null);
		}
	}
}

namespace MindFusion.Diagramming
{
	using MindFusion.Diagramming.Components;

	/// <summary>A node drawn as the components it holds, laid out over its bounds.</summary>
	public class CompositeNode : DiagramNode
	{
		public CompositeNode(Diagram diagram) : base(0, 0, 40, 30)
		{
			Parent = diagram;
		}

		public List<ComponentBase> Components { get; } = new List<ComponentBase>();

		/// <summary>The component of that name, searched through every panel, border and grid.</summary>
		public ComponentBase FindComponent(string name)
		{
			var pending = new Stack<ComponentBase>(Components);
			while (pending.Count > 0)
			{
				ComponentBase c = pending.Pop();
				if (c.Name == name)
					return c;
				foreach (ComponentBase child in c.Children)
					pending.Push(child);
			}
			return null;
		}

		/// <summary>Whether saving keeps the components; this stand-in always rebuilds them from the node's class.</summary>
		protected virtual bool SerializeComponents()
		{
			return true;
		}

		/// <summary>The component at the point, after laying the node out.</summary>
		internal ComponentBase ComponentAt(PointF point)
		{
			Arrange();
			return Components.Select(c => c.HitTest(point)).LastOrDefault(c => c != null);
		}

		void Arrange()
		{
			foreach (ComponentBase c in Components)
				c.Arrange(Bounds);
		}

		internal override void Draw(ICanvas canvas)
		{
			Arrange();
			foreach (ComponentBase c in Components)
				if (c.Visible)
					c.Draw(canvas);
		}
	}
}
