using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using MindFusion.Diagramming;
using MindFusion.Drawing;

namespace FloorplanDesigner
{
	#region Text box implementation - no resize; editing possible
	/// <summary>
	/// Text box for any text comment.
	/// </summary>
	public class NodeTextBox : NodeItemBase, InplaceEditable
	{
		#region Constructors / Destructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public NodeTextBox()
		{
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="copyFrom">Originating node.</param>
		public NodeTextBox(NodeTextBox copyFrom)
			: base(copyFrom)
		{
			// The base copy constructor copies the node itself; the text has to be copied here.
			_plainText = copyFrom._plainText;
		}

		/// <summary>
		/// Non-default constructor.
		/// </summary>
		/// <param name="startPoint">Initial position.</param>
		public NodeTextBox(PointF startPoint)
		{
			// Only this constructor sets the font here.
			Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);

			// As for furniture, PointF.Empty leaves Bounds unset.
			if (startPoint != PointF.Empty)
			{
				// The box is 100×30 and centred on startPoint. For example, (200,50) gives
				// (150,35)-(250,65).
				Bounds = RectangleF.FromLTRB(
					startPoint.X - CHalfWidth,
					startPoint.Y - CHalfHeight,
					startPoint.X + CHalfWidth,
					startPoint.Y + CHalfHeight);
			}
		}
		#endregion

		#region Drawing / Export

		/// <summary>
		/// Outputs the node on a graphics surface.
		/// </summary>
		/// <param name="iGraphics">Output surface.</param>
		/// <param name="renderOptions">Configuration options.</param>
		public override void Draw(IGraphics iGraphics, RenderOptions renderOptions)
		{
			// Only the text is drawn, with no border or fill.
			iGraphics.DrawString(_plainText, Font, Brushes.Black, Bounds);
		}

		protected override void LoadFrom(BinaryReader binaryReader, PersistContext persistContext)
		{
			// The read order must mirror SaveTo: base data first, then the text string.
			base.LoadFrom(binaryReader, persistContext);
			_plainText = binaryReader.ReadString();
		}

		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext persistContext)
		{
			base.LoadFromXml(xmlElement, persistContext);
			// The XML key must match the one used in SaveToXml.
			_plainText = persistContext.ReadString(CPlainText, xmlElement);
		}

		protected override void SaveTo(BinaryWriter binaryWriter, PersistContext persistContext)
		{
			base.SaveTo(binaryWriter, persistContext);
			binaryWriter.Write(_plainText);
		}

		protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext persistContext)
		{
			base.SaveToXml(xmlElement, persistContext);
			persistContext.WriteString(_plainText, CPlainText, xmlElement);
		}
		#endregion

		#region InplaceEditable interface implementation

		/// <summary>
		/// Gets the rectangle which defines node's editing area. Override this method
		/// to specify the editing area.
		/// </summary>
		/// <param name="diagramItem">The DiagramItem affected by the editing.</param>
		/// <param name="mousePosition">Current mouse position.</param>
		/// <returns>The editing rectangle.</returns>
		public RectangleF GetEditRect(DiagramItem diagramItem, PointF mousePosition)
		{
			// The whole node is the edit area, wherever the mouse is.
			return Bounds;
		}
		/// <summary>
		/// Gets the text that is used to initialize the editor.
		/// </summary>
		/// <returns>The initial text.</returns>
		public string GetTextToEdit()
		{
			return _plainText;
		}
		/// <summary>
		/// Sets the node text.
		/// </summary>
		/// <param name="newText">The new text.</param>
		public void SetEditedText(string newText)
		{
			_plainText = newText;
		}
		#endregion

		#region Private data

		/// <summary>
		/// New boxes show this prompt until edited, and it is what gets saved if the box is never
		/// edited.
		/// </summary>
		private string _plainText = "Double-click to enter text";

		#endregion

		#region Constants

		private const string CPlainText = "PlainText";

		private const float CDefaultWidth = 100.0F;
		private const float CDefaultHeight = 30.0F;

		/// <summary>
		/// These must stay half of CDefaultWidth and CDefaultHeight.
		/// </summary>
		private const float CHalfWidth = 50.0F;
		private const float CHalfHeight = 15.0F;

		#endregion

		public override bool IsDrawable { get { return true; } }
		public override bool IsDroppable { get { return true; } }
	}
	#endregion
}
