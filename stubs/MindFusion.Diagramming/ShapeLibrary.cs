// Part of the MindFusion.Diagramming stand-in: libraries of shapes kept in XML files of its own.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace MindFusion.Diagramming
{
	public class ShapeEventArgs : EventArgs
	{
		public ShapeEventArgs(Shape shape)
		{
			Shape = shape;
		}

		public Shape Shape { get; private set; }
	}

	public class ShapeLibrary
	{
		public ShapeLibrary(Shape[] shapes)
		{
			Shapes = shapes;
		}

		public Shape[] Shapes { get; private set; }

		public void SaveToXml(string path)
		{
			Func<string, ElementTemplate[], XElement> elements = (name, e) => new XElement(name,
				e.Select(x => new XElement(x.GetType().Name, string.Join(" ", x.Values.Select(v => v.ToString("R", CultureInfo.InvariantCulture))))));
			new XElement("ShapeLibrary", Shapes.Select(s => new XElement("Shape",
				new XAttribute("Id", s.Id ?? ""), s.DisplayName == null ? null : new XAttribute("DisplayName", s.DisplayName),
				new XAttribute("FillMode", s.FillMode),
				s.Figures.Select(f => elements("Outline", f)),
				elements("Decorations", s.Decorations ?? new ElementTemplate[0]),
				s.TextArea == null ? null : elements("TextArea", s.TextArea)))).Save(path);
		}

		/// <summary>The library a file written by SaveToXml holds.</summary>
		public static ShapeLibrary LoadFrom(string path)
		{
			Func<XElement, ElementTemplate[]> elements = e => e?.Elements().Select(x => ElementTemplate.Create(x.Name.LocalName,
				x.Value.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray())).ToArray();
			return new ShapeLibrary(XElement.Load(path).Elements("Shape").Select(s =>
			{
				var shape = new Shape(elements(s.Element("Outline")), elements(s.Element("Decorations")), elements(s.Element("TextArea")),
					(System.Drawing.Drawing2D.FillMode)Enum.Parse(typeof(System.Drawing.Drawing2D.FillMode), (string)s.Attribute("FillMode")),
					(string)s.Attribute("Id"));
				shape.Figures = s.Elements("Outline").Select(elements).ToArray();
				shape.DisplayName = (string)s.Attribute("DisplayName");
				return shape;
			}).ToArray());
		}
	}
}
