// Part of the MindFusion.Diagramming stand-in: writes a diagram as an SVG document. Shapes, solid
// fills, lines and text are SVG elements; other brushes and what DrawBackground draws are PNG
// images, kept inside the file or, with ExternalImages, written beside it.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace MindFusion.Diagramming.Export
{
	public class SvgExporter
	{
		/// <summary>Writes images as PNG files beside the SVG instead of inside it.</summary>
		public bool ExternalImages { get; set; }

		public void Export(Diagram diagram, string path)
		{
			RectangleF bounds = diagram.GetContentBounds();
			var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (XmlWriter xml = XmlWriter.Create(path, settings))
			{
				xml.WriteStartElement("svg", SvgCanvas.Ns);
				xml.WriteAttributeString("xmlns", "xlink", null, SvgCanvas.XLink);
				xml.WriteAttributeString("width", SvgCanvas.F(bounds.Width) + "mm");
				xml.WriteAttributeString("height", SvgCanvas.F(bounds.Height) + "mm");
				xml.WriteAttributeString("viewBox", string.Join(" ", SvgCanvas.F(bounds.X), SvgCanvas.F(bounds.Y),
					SvgCanvas.F(bounds.Width), SvgCanvas.F(bounds.Height)));
				diagram.Draw(new SvgCanvas(xml, ExternalImages ? path : null), bounds);
				xml.WriteEndElement();
			}
		}

		class SvgCanvas : VectorCanvas
		{
			public const string Ns = "http://www.w3.org/2000/svg", XLink = "http://www.w3.org/1999/xlink";
			readonly XmlWriter xml;
			readonly string imagePath;
			int images;

			public SvgCanvas(XmlWriter xml, string imagePath)
			{
				this.xml = xml;
				this.imagePath = imagePath;
			}

			public static string F(float v)
			{
				return v.ToString("0.###", CultureInfo.InvariantCulture);
			}

			static string PathData(GraphicsPath path)
			{
				var d = new StringBuilder();
				foreach (var figure in MindFusion.Geometry.Figures.Flatten(path))
				{
					for (int i = 0; i < figure.Key.Length; i++)
						d.Append(i == 0 ? "M" : "L").Append(F(figure.Key[i].X)).Append(' ').Append(F(figure.Key[i].Y)).Append(' ');
					if (figure.Value)
						d.Append("Z ");
				}
				return d.ToString().TrimEnd();
			}

			void Paint(string attribute, Color color)
			{
				xml.WriteAttributeString(attribute, string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B));
				if (color.A < 255)
					xml.WriteAttributeString(attribute + "-opacity", F(color.A / 255f));
			}

			void WritePath(GraphicsPath path)
			{
				xml.WriteStartElement("path", Ns);
				xml.WriteAttributeString("d", PathData(path));
			}

			protected override void FillSolid(GraphicsPath path, Color color)
			{
				WritePath(path);
				Paint("fill", color);
				xml.WriteAttributeString("fill-rule", path.FillMode == FillMode.Winding ? "nonzero" : "evenodd");
				xml.WriteEndElement();
			}

			public override void DrawPath(GraphicsPath path, Color color, float width)
			{
				WritePath(path);
				xml.WriteAttributeString("fill", "none");
				Paint("stroke", color);
				xml.WriteAttributeString("stroke-width", F(width));
				xml.WriteEndElement();
			}

			public override void DrawText(TextRun run)
			{
				xml.WriteStartElement("text", Ns);
				xml.WriteAttributeString("x", F(run.X));
				xml.WriteAttributeString("y", F(run.Y + run.Ascent));
				xml.WriteAttributeString("font-family", run.Font.FontFamily.Name);
				xml.WriteAttributeString("font-size", F(run.Font.Size));
				if (run.Font.Bold)
					xml.WriteAttributeString("font-weight", "bold");
				if (run.Font.Italic)
					xml.WriteAttributeString("font-style", "italic");
				Paint("fill", run.Color);
				xml.WriteAttributeString("xml", "space", null, "preserve");
				xml.WriteString(run.Text);
				xml.WriteEndElement();
			}

			protected override void DrawImage(Bitmap image, RectangleF bounds, GraphicsPath clip)
			{
				string id = "img" + (++images);
				string href;
				if (imagePath != null)
				{
					string file = Path.GetFileNameWithoutExtension(imagePath) + "_" + id + ".png";
					image.Save(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(imagePath)), file), System.Drawing.Imaging.ImageFormat.Png);
					href = file;
				}
				else
				{
					using (var stream = new MemoryStream())
					{
						image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
						href = "data:image/png;base64," + Convert.ToBase64String(stream.ToArray());
					}
				}
				if (clip != null)
				{
					xml.WriteStartElement("clipPath", Ns);
					xml.WriteAttributeString("id", "clip" + id);
					WritePath(clip);
					xml.WriteEndElement();
					xml.WriteEndElement();
				}
				xml.WriteStartElement("image", Ns);
				xml.WriteAttributeString("x", F(bounds.X));
				xml.WriteAttributeString("y", F(bounds.Y));
				xml.WriteAttributeString("width", F(bounds.Width));
				xml.WriteAttributeString("height", F(bounds.Height));
				xml.WriteAttributeString("preserveAspectRatio", "none");
				xml.WriteAttributeString("xlink", "href", XLink, href);
				if (clip != null)
					xml.WriteAttributeString("clip-path", "url(#clip" + id + ")");
				xml.WriteEndElement();
			}
		}
	}
}
