using System;
using System.Drawing;
using MindFusion.Diagramming;

namespace FloorplanDesigner
{
	/// <summary>
	/// A floor plan: a diagram with its real-world units and size, and a background image drawn
	/// scaled and faded.
	/// </summary>
	public class FloorplanDiagram : Diagram
	{
		private string _backgroundImageFile = "";
		private int _backgroundScaling = 100;
		private int _backgroundOpacity = 30;
		private Image _background;

		public FloorplanDiagram()
		{
			RealWorldUnits = ERealWorldUnits.eFeet;
			ScalingFactor = -1;
			DrawBackground += new EventHandler<DiagramEventArgs>(FloorplanDiagram_DrawBackground);
		}

		public ERealWorldUnits RealWorldUnits { get; set; }
		public int ScalingFactor { get; set; }
		public int RealWorldSizeX { get; set; }
		public int RealWorldSizeY { get; set; }

		public string BackgroundImageFile
		{
			get { return _backgroundImageFile; }
			set { _backgroundImageFile = value; _background = null; }
		}

		/// <summary>The background's size in percent.</summary>
		public int BackgroundScaling
		{
			get { return _backgroundScaling; }
			set { _backgroundScaling = value; _background = null; }
		}

		/// <summary>The background's opacity in percent.</summary>
		public int BackgroundOpacity
		{
			get { return _backgroundOpacity; }
			set { _backgroundOpacity = value; _background = null; }
		}

		private void FloorplanDiagram_DrawBackground(object sender, DiagramEventArgs e)
		{
			if (_background == null && System.IO.File.Exists(_backgroundImageFile) && _backgroundScaling > 0)
			{
				using (Image image = Image.FromFile(_backgroundImageFile))
				{
					// ResizeImage hands back the image itself when it changes nothing.
					Image resized = ImageUtilities.ResizeImage(image, _backgroundScaling / 100.0F, _backgroundOpacity / 100.0F);
					_background = new Bitmap(resized);
					if (resized != image)
						resized.Dispose();
				}
			}
			// One pixel of the image is one unit of the plan.
			if (_background != null)
				e.Graphics.DrawImage(_background, new RectangleF(0, 0, _background.Width, _background.Height));
		}
	}
}
