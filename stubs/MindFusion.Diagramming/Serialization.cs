// Part of the MindFusion.Diagramming stand-in: the diagram's own XML format, which keeps every item
// with its look, the links' ends and the attached nodes. Binary strings are that XML in base64.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace MindFusion.Diagramming
{
	public partial class Diagram
	{
		/// <summary>The diagram as text: its XML, in base64 for Binary; clears Dirty.</summary>
		public string SaveToString(SaveToStringFormat format, bool preserveReferences)
		{
			// This stub ignores the preserveReferences argument and writes the same XML either
			// way, whereas the library's SaveToString takes that argument into account.
			string xml = ToXml().ToString(SaveOptions.DisableFormatting);
			Dirty = false;
			return format == SaveToStringFormat.Binary ? Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)) : xml;
		}

		/// <summary>Replaces the diagram's items with those of a string from SaveToString; clears Dirty.</summary>
		public void LoadFromString(string data)
		{
			string xml = data.TrimStart().StartsWith("<") ? data : Encoding.UTF8.GetString(Convert.FromBase64String(data));
			ClearAll();
			FromXml(XElement.Parse(xml));
			Dirty = false;
			Invalidate(false);
		}

		const string BinaryMark = "MindFusion.Diagramming stand-in diagram";

		/// <summary>
		/// Writes the diagram to a binary file that LoadFromFile reads: nodes of a program's own
		/// classes through their SaveTo, the others and the links as their XML.
		/// </summary>
		public void SaveToFile(string path, bool clearDirty)
		{
			using (var writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write(BinaryMark);
				XElement xml = ToXml();
				List<DiagramNode> nodes = Items.OfType<DiagramNode>().ToList();
				writer.Write(nodes.Count);
				foreach (DiagramNode node in nodes)
				{
					writer.Write(node.IsCustom ? ClassName(node.GetType()) : "");
					if (node.IsCustom)
						node.Save(writer);
					else
						writer.Write(xml.Elements().ElementAt(nodes.IndexOf(node)).ToString(SaveOptions.DisableFormatting));
				}
				writer.Write(new XElement("Diagram", xml.Elements().Skip(nodes.Count)).ToString(SaveOptions.DisableFormatting));
			}
			if (clearDirty)
				Dirty = false;
		}

		/// <summary>Replaces the diagram's items with those of a file SaveToFile wrote; FileLoadException for other files.</summary>
		public void LoadFromFile(string path)
		{
			using (var reader = new BinaryReader(File.OpenRead(path)))
			{
				try
				{
					if (reader.ReadString() != BinaryMark)
						throw new FormatException();
					ClearAll();
					var loaded = new List<DiagramItem>();
					for (int count = reader.ReadInt32(); count > 0; count--)
					{
						string type = reader.ReadString();
						if (type.Length == 0)
						{
							FromXml(new XElement("Diagram", XElement.Parse(reader.ReadString())), loaded);
							continue;
						}
						DiagramNode node = DiagramNode.Create(ClassType(type), this);
						node.Load(reader);
						loaded.Add(node);
						Items.Add(node);
					}
					FromXml(XElement.Parse(reader.ReadString()), loaded);
				}
				catch (Exception e) when (e is FormatException || e is EndOfStreamException || e is IOException || e is System.Xml.XmlException)
				{
					throw new FileLoadException("The file is not a diagram.", path);
				}
			}
			Dirty = false;
			Invalidate(false);
		}

		/// <summary>Writes the diagram as XML: nodes of a program's own classes through their SaveToXml.</summary>
		public void SaveToXml(string path)
		{
			ToXml().Save(path);
		}

		public void LoadFromXml(string path)
		{
			LoadFromXml(XElement.Load(path));
		}

		public void LoadFromXml(System.Xml.XmlDocument document)
		{
			LoadFromXml(XElement.Parse(document.OuterXml));
		}

		void LoadFromXml(XElement root)
		{
			ClearAll();
			FromXml(root);
			Dirty = false;
			Invalidate(false);
		}

		internal XElement ToXml()
		{
			return ToXml(Items);
		}

		/// <summary>The items as XML, with the links between them and their attachments.</summary>
		internal static XElement ToXml(IEnumerable<DiagramItem> items)
		{
			var root = new XElement("Diagram", new XAttribute("Version", 1));
			var index = new Dictionary<DiagramItem, int>();
			foreach (DiagramNode node in items.OfType<DiagramNode>())
			{
				index[node] = index.Count;
				root.Add(node.IsCustom ? node.ToCustomXml() : node.ToXml(index));
			}
			foreach (DiagramLink link in items.OfType<DiagramLink>())
				if (index.ContainsKey(link.Origin) && index.ContainsKey(link.Destination))
					root.Add(link.ToXml(index));
			foreach (DiagramNode node in items.OfType<DiagramNode>().Where(n => n.SubordinateGroup != null))
				root.Add(new XElement("Group", new XAttribute("Main", index[node]),
					node.SubordinateGroup.Attached.Where(index.ContainsKey).Select(a => new XElement("Attached", index[a]))));
			return root;
		}

		/// <summary>Adds the items in the XML, after those already loaded that links refer to by index.</summary>
		internal List<DiagramItem> FromXml(XElement root, List<DiagramItem> loaded = null)
		{
			if (root.Name != "Diagram")
				throw new FormatException("Not a diagram.");
			loaded = loaded ?? new List<DiagramItem>();
			foreach (XElement e in root.Elements())
			{
				DiagramItem item;
				switch (e.Name.LocalName)
				{
					case "Node":
						item = DiagramNode.FromCustomXml(e, this);
						loaded.Add(item);
						Items.Add(item);
						continue;
					case "ShapeNode": item = new ShapeNode(this); break;
					case "TableNode": item = new TableNode(this, e); break;
					case "ContainerNode": item = new ContainerNode(0, 0, 1, 1); break;
					case "DiagramLink":
						item = new DiagramLink(this, (DiagramNode)loaded[(int)e.Attribute("Origin")],
							(DiagramNode)loaded[(int)e.Attribute("Destination")]);
						break;
					case "Group":
						var main = (DiagramNode)loaded[(int)e.Attribute("Main")];
						foreach (XElement a in e.Elements("Attached"))
							((DiagramNode)loaded[(int)a]).AttachTo(main, AttachToNode.TopLeft);
						continue;
					default: continue;
				}
				item.FromXml(e);
				loaded.Add(item);
				Items.Add(item);
			}
			return loaded;
		}
	}

	/// <summary>Reads and writes the values items are made of.</summary>
	internal static class XmlValues
	{
		static readonly CultureInfo C = CultureInfo.InvariantCulture;

		public static string Rect(RectangleF r)
		{
			return string.Format(C, "{0:R} {1:R} {2:R} {3:R}", r.X, r.Y, r.Width, r.Height);
		}

		public static RectangleF Rect(string s)
		{
			float[] v = s.Split(' ').Select(x => float.Parse(x, C)).ToArray();
			return new RectangleF(v[0], v[1], v[2], v[3]);
		}

		public static string Color(Color c)
		{
			return c.ToArgb().ToString("X8");
		}

		public static Color Color(string s)
		{
			return System.Drawing.Color.FromArgb(int.Parse(s, NumberStyles.HexNumber));
		}

		public static XElement Brush(string name, MindFusion.Drawing.Brush brush)
		{
			var e = new XElement(name);
			var solid = brush as MindFusion.Drawing.SolidBrush;
			var gradient = brush as MindFusion.Drawing.LinearGradientBrush;
			var hatch = brush as MindFusion.Drawing.HatchBrush;
			var texture = brush as MindFusion.Drawing.TextureBrush;
			if (solid != null)
				e.Add(new XAttribute("Color", Color(solid.Color)));
			else if (gradient != null)
				e.Add(new XAttribute("Color1", Color(gradient.Color1)), new XAttribute("Color2", Color(gradient.Color2)),
					new XAttribute("Angle", gradient.Angle));
			else if (hatch != null)
				e.Add(new XAttribute("Hatch", hatch.HatchStyle), new XAttribute("Fore", Color(hatch.ForeColor)),
					new XAttribute("Back", Color(hatch.BackColor)));
			else if (texture != null && texture.Image != null)
				using (var stream = new MemoryStream())
				{
					texture.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
					e.Add(new XAttribute("Image", Convert.ToBase64String(stream.ToArray())));
				}
			else
				return null;
			return e;
		}

		public static MindFusion.Drawing.Brush Brush(XElement e)
		{
			if (e.Attribute("Color") != null)
				return new MindFusion.Drawing.SolidBrush(Color((string)e.Attribute("Color")));
			if (e.Attribute("Color1") != null)
				return new MindFusion.Drawing.LinearGradientBrush(Color((string)e.Attribute("Color1")),
					Color((string)e.Attribute("Color2")), (float)e.Attribute("Angle"));
			if (e.Attribute("Hatch") != null)
				return new MindFusion.Drawing.HatchBrush(Enum(e, "Hatch", HatchStyle.Horizontal),
					Color((string)e.Attribute("Fore")), Color((string)e.Attribute("Back")));
			return new MindFusion.Drawing.TextureBrush(Image.FromStream(new MemoryStream(Convert.FromBase64String((string)e.Attribute("Image")))));
		}

		public static T Enum<T>(XElement e, string name, T fallback)
		{
			XAttribute a = e.Attribute(name);
			return a == null ? fallback : (T)System.Enum.Parse(typeof(T), a.Value);
		}
	}

	public abstract partial class DiagramItem
	{
		internal Font OwnFont
		{
			get { return font; }
		}

		internal virtual XElement ToXml(Dictionary<DiagramItem, int> index)
		{
			var e = new XElement(GetType().Name, new XAttribute("Text", Text), new XAttribute("TextColor", XmlValues.Color(TextColor)));
			if (Locked)
				e.Add(new XAttribute("Locked", true));
			if (font != null)
				e.Add(new XElement("Font", new XAttribute("Family", font.FontFamily.Name), new XAttribute("Size", font.Size),
					new XAttribute("Style", font.Style), new XAttribute("Unit", font.Unit)));
			e.Add(XmlValues.Brush("Brush", Brush));
			if (Tag != null)
			{
				// The tag is kept as its own XML, under its type's name; a tag XML cannot hold stays out.
				var text = new StringWriter();
				try
				{
					new System.Xml.Serialization.XmlSerializer(Tag.GetType()).Serialize(text, Tag);
					e.Add(new XElement("Tag", new XAttribute("Type", Tag.GetType().AssemblyQualifiedName), XElement.Parse(text.ToString())));
				}
				catch (InvalidOperationException)
				{
				}
			}
			if (pen != null)
				e.Add(new XElement("Pen", new XAttribute("Color", XmlValues.Color(pen.Color)), new XAttribute("Width", pen.Width),
					pen.CompoundArray == null ? null : new XAttribute("Compound", string.Join(" ",
						pen.CompoundArray.Select(v => v.ToString(CultureInfo.InvariantCulture))))));
			return e;
		}

		internal virtual void FromXml(XElement e)
		{
			text = (string)e.Attribute("Text") ?? "";
			textColor = XmlValues.Color((string)e.Attribute("TextColor"));
			Locked = (bool?)e.Attribute("Locked") ?? false;
			XElement f = e.Element("Font");
			if (f != null)
				font = new Font((string)f.Attribute("Family"), (float)f.Attribute("Size"),
					XmlValues.Enum(f, "Style", FontStyle.Regular), XmlValues.Enum(f, "Unit", GraphicsUnit.World));
			brush = e.Element("Brush") != null ? XmlValues.Brush(e.Element("Brush")) : null;
			XElement tag = e.Element("Tag");
			Type tagType = tag != null ? Type.GetType((string)tag.Attribute("Type")) : null;
			if (tagType != null)
				using (var reader = tag.Elements().First().CreateReader())
					Tag = new System.Xml.Serialization.XmlSerializer(tagType).Deserialize(reader);
			XElement p = e.Element("Pen");
			if (p != null)
			{
				pen = new MindFusion.Drawing.Pen(XmlValues.Color((string)p.Attribute("Color")), (float)p.Attribute("Width"));
				if (p.Attribute("Compound") != null)
					pen.CompoundArray = ((string)p.Attribute("Compound")).Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			}
		}
	}

	public abstract partial class DiagramNode
	{
		internal override XElement ToXml(Dictionary<DiagramItem, int> index)
		{
			XElement e = base.ToXml(index);
			e.Add(new XAttribute("Bounds", XmlValues.Rect(bounds)), new XAttribute("Handles", EnabledHandles));
			if (shadowBrushSet)
				e.Add(shadowBrush == null ? new XElement("Shadow") : XmlValues.Brush("Shadow", shadowBrush));
			if (AnchorPattern != null)
				e.Add(new XElement("Anchors", AnchorPattern.Points.Select(a => new XElement("Point",
					new XAttribute("X", a.X), new XAttribute("Y", a.Y),
					new XAttribute("In", a.AllowIncoming), new XAttribute("Out", a.AllowOutgoing),
					new XAttribute("Mark", a.MarkStyle), new XAttribute("Color", XmlValues.Color(a.Color))))));
			return e;
		}

		internal override void FromXml(XElement e)
		{
			base.FromXml(e);
			bounds = XmlValues.Rect((string)e.Attribute("Bounds"));
			EnabledHandles = XmlValues.Enum(e, "Handles", AdjustmentHandles.All);
			XElement shadow = e.Element("Shadow");
			if (shadow != null)
				ShadowBrush = shadow.HasAttributes ? XmlValues.Brush(shadow) : null;
			XElement anchors = e.Element("Anchors");
			if (anchors != null)
				AnchorPattern = new AnchorPattern(anchors.Elements("Point").Select(a => new AnchorPoint((float)a.Attribute("X"),
					(float)a.Attribute("Y"), (bool)a.Attribute("In"), (bool)a.Attribute("Out"),
					XmlValues.Enum(a, "Mark", MarkStyle.None), XmlValues.Color((string)a.Attribute("Color")))).ToArray());
		}
	}

	public partial class ShapeNode
	{
		internal override XElement ToXml(Dictionary<DiagramItem, int> index)
		{
			XElement e = base.ToXml(index);
			e.Add(new XAttribute("Shape", shape.Id ?? "Rectangle"), new XAttribute("Polygonal", polygonalTextLayout),
				new XAttribute("Styled", enableStyledText), new XAttribute("Transparent", Transparent));
			if (textFormat != null)
				e.Add(new XAttribute("Align", textFormat.Alignment), new XAttribute("LineAlign", textFormat.LineAlignment));
			e.Add(new XAttribute("ImageAlign", ImageAlign));
			if (image != null)
				using (var stream = new MemoryStream())
				{
					image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
					e.Add(new XElement("Image", Convert.ToBase64String(stream.ToArray())));
				}
			return e;
		}

		internal override void FromXml(XElement e)
		{
			base.FromXml(e);
			shape = Shape.FromId((string)e.Attribute("Shape")) ?? Shape.Rectangle;
			polygonalTextLayout = (bool)e.Attribute("Polygonal");
			enableStyledText = (bool)e.Attribute("Styled");
			Transparent = (bool)e.Attribute("Transparent");
			ImageAlign = XmlValues.Enum(e, "ImageAlign", MindFusion.Drawing.ImageAlign.Fit);
			if (e.Element("Image") != null)
				image = Image.FromStream(new MemoryStream(Convert.FromBase64String(e.Element("Image").Value)));
			if (e.Attribute("Align") != null)
				textFormat = new StringFormat { Alignment = XmlValues.Enum(e, "Align", StringAlignment.Center),
					LineAlignment = XmlValues.Enum(e, "LineAlign", StringAlignment.Center) };
		}
	}

	public partial class TableNode
	{
		/// <summary>An empty table that FromXml fills.</summary>
		internal TableNode(Diagram diagram, XElement e) : base(0, 0, 1, 1)
		{
		}

		internal override XElement ToXml(Dictionary<DiagramItem, int> index)
		{
			XElement e = base.ToXml(index);
			e.Add(new XAttribute("Caption", caption), new XAttribute("CaptionHeight", CaptionHeight),
				new XAttribute("RowHeight", rowHeight), new XAttribute("ColumnWidth", columnWidth),
				new XAttribute("FontStyle", Style.FontStyle), new XAttribute("Scrollable", Scrollable),
				columns.Select(c => new XElement("Column", new XAttribute("Width", c.Width), new XAttribute("Style", c.ColumnStyle))),
				rows.Select(r => new XElement("Row", r.Select(c => new XElement("Cell", new XAttribute("Text", c.Text),
					XmlValues.Brush("Brush", c.Brush))))));
			return e;
		}

		internal override void FromXml(XElement e)
		{
			base.FromXml(e);
			caption = (string)e.Attribute("Caption");
			CaptionHeight = (float)e.Attribute("CaptionHeight");
			rowHeight = (float)e.Attribute("RowHeight");
			columnWidth = (float)e.Attribute("ColumnWidth");
			Style = new TableNodeStyle { FontStyle = XmlValues.Enum(e, "FontStyle", FontStyle.Regular) };
			Scrollable = (bool)e.Attribute("Scrollable");
			foreach (XElement c in e.Elements("Column"))
				columns.Add(new Column { Table = this, Width = (float)c.Attribute("Width"),
					ColumnStyle = XmlValues.Enum(c, "Style", ColumnStyle.FixedWidth) });
			foreach (XElement r in e.Elements("Row"))
				rows.Add(r.Elements("Cell").Select(c => new Cell { Table = this, Text = (string)c.Attribute("Text"),
					Brush = c.Element("Brush") != null ? XmlValues.Brush(c.Element("Brush")) : null }).ToArray());
		}
	}

	public partial class DiagramLink
	{
		internal override XElement ToXml(Dictionary<DiagramItem, int> index)
		{
			XElement e = base.ToXml(index);
			e.Add(new XAttribute("Origin", index[Origin]), new XAttribute("Destination", index[Destination]),
				new XAttribute("Head", HeadShape?.Id ?? "None"), new XAttribute("Shape", Shape),
				new XAttribute("Segments", SegmentCount), new XAttribute("Orientation", CascadeOrientation),
				new XAttribute("OriginAnchor", OriginAnchor), new XAttribute("DestinationAnchor", DestinationAnchor));
			if (custom)
				e.Add(new XElement("Points", string.Join(" ", controlPoints.Select(p =>
					p.X.ToString("R", CultureInfo.InvariantCulture) + " " + p.Y.ToString("R", CultureInfo.InvariantCulture)))));
			return e;
		}

		internal override void FromXml(XElement e)
		{
			base.FromXml(e);
			HeadShape = MindFusion.Diagramming.Shape.FromId((string)e.Attribute("Head"));
			Shape = XmlValues.Enum(e, "Shape", LinkShape.Polyline);
			SegmentCount = (int)e.Attribute("Segments");
			CascadeOrientation = XmlValues.Enum(e, "Orientation", Orientation.Vertical);
			OriginAnchor = (int?)e.Attribute("OriginAnchor") ?? -1;
			DestinationAnchor = (int?)e.Attribute("DestinationAnchor") ?? -1;
			XElement points = e.Element("Points");
			if (points != null)
			{
				float[] v = points.Value.Split(' ').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				controlPoints = new PointCollection(Enumerable.Range(0, v.Length / 2).Select(i => new PointF(v[2 * i], v[2 * i + 1])));
				custom = true;
			}
		}
	}
}
