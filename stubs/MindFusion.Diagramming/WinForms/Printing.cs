// Part of the MindFusion.Diagramming stand-in: printing a view's diagram, through a print preview.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	/// <summary>What is printed and how it is placed on the page.</summary>
	public class PrintOptions
	{
		public string DocumentName { get; set; } = "Diagram";
		public bool EnableBackground { get; set; } = true;
		public bool EnableInterior { get; set; } = true;
		public bool EnableShadows { get; set; } = true;
		internal bool Scaled;

		/// <summary>Scales the diagram to fill the page's margins; otherwise it prints at its own size.</summary>
		public void ScaleToPage()
		{
			Scaled = true;
		}
	}

	public partial class DiagramView
	{
		public PrintOptions PrintOptions { get; } = new PrintOptions();

		/// <summary>Shows a print preview of the diagram, from which the user can print it.</summary>
		public void PrintPreviewEx()
		{
			using (var document = new PrintDocument { DocumentName = PrintOptions.DocumentName })
			using (var dialog = new PrintPreviewDialog { Document = document })
			{
				document.PrintPage += (s, e) => PrintPage(e);
				// The preview's Print button prints to the default printer, then the preview draws its pages again.
				ToolBar bar = dialog.Controls.OfType<ToolBar>().First();
				bar.ButtonClick += (s, e) =>
				{
					if (e.Button != bar.Buttons[0])
						return;
					PrintController preview = document.PrintController;
					document.PrintController = new StandardPrintController();
					document.Print();
					document.PrintController = preview;
				};
				dialog.ShowDialog(this);
			}
		}

		void PrintPage(PrintPageEventArgs e)
		{
			RectangleF bounds = diagram.GetContentBounds();
			Rectangle margins = e.MarginBounds;
			// The page's units are hundredths of an inch.
			float scale = PrintOptions.Scaled
				? Math.Min(margins.Width / bounds.Width, margins.Height / bounds.Height)
				: 100 / 25.4f;
			Graphics g = e.Graphics;
			g.TranslateTransform(margins.X, margins.Y);
			g.ScaleTransform(scale, scale);
			g.TranslateTransform(-bounds.X, -bounds.Y);
			// Mono puts texts off their place on a printer's page, so the page gets the diagram as a picture.
			using (Bitmap picture = GdiCanvas.Rasterize(bounds, 12, p => diagram.Draw(new GdiCanvas(p), bounds,
				PrintOptions.EnableBackground, PrintOptions.EnableShadows, PrintOptions.EnableInterior)))
				g.DrawImage(picture, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			e.HasMorePages = false;
		}
	}
}
