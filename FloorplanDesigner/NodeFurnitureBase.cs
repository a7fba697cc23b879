using System.Drawing;

using MindFusion.Drawing;
using MindFusion.Diagramming;

namespace FloorplanDesigner
{
	#region Base class for furniture - shared drawing code
	/// <summary>
	/// Abstract class for furniture items.
	/// </summary>
	public abstract class NodeFurnitureBase : NodeItemBase
	{
		#region Constructors / Destructor

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="copyFrom">Originating node.</param>
		protected NodeFurnitureBase(NodeFurnitureBase copyFrom)
			: base(copyFrom)
		{
		}

		/// <summary>
		/// Non-default constructor.
		/// </summary>
		/// <param name="startPoint">Initial position.</param>
		protected NodeFurnitureBase(
			PointF startPoint,
			float defaultWidth, 
			float defaultHeight)
		{
			Pen = new MindFusion.Drawing.Pen(Color.Black, 0.4F);

			HandlesStyle = HandlesStyle.SquareHandles;

			// PointF.Empty (0,0) means "no position", and Bounds keep their default. A start point
			// exactly at the origin is treated the same way.
			if (startPoint != PointF.Empty)
			{
				// The item is centred on startPoint. For example, a 40×55 desk at (100,100) gets
				// bounds (80,72.5)-(120,127.5).
				float halfWidth = defaultWidth / 2.0F;
				float halfHeight = defaultHeight / 2.0F;
				Bounds = RectangleF.FromLTRB(
					startPoint.X - halfWidth, 
					startPoint.Y - halfHeight,
					startPoint.X + halfWidth, 
					startPoint.Y + halfHeight);
			}
		}
		#endregion

		#region Drawing / Export

		/// <summary>
		/// Outputs the furniture on a graphics surface.
		/// </summary>
		/// <param name="iGraphics">Outpul surface.</param>
		/// <param name="renderOptions">Configuration options.</param>
		public override void Draw(IGraphics iGraphics, RenderOptions renderOptions)
		{
			// Only the outline of Bounds is drawn. The GDI pen is created on each draw and
			// disposed right after.
			using (System.Drawing.Pen pen = Pen.CreateGdiPen())
			{
				iGraphics.DrawRectangle(pen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
			}
		}
		#endregion
	}
	#endregion
}
