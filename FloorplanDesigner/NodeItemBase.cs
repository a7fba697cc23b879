using System.Collections.Generic;
using System.Drawing;
using MindFusion.Drawing;
using MindFusion.Diagramming;

namespace FloorplanDesigner
{
	#region Base class for furniture items and text boxes
	/// <summary>
	/// Abstract class (common base) for furniture items and text boxes
	/// </summary>
	public abstract class NodeItemBase : DiagramNode
	{
		#region Constructors / Destructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected NodeItemBase()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="copyFrom">Originating node.</param>
		protected NodeItemBase(NodeItemBase copyFrom)
			: base(copyFrom)
		{
		}

		/// <summary>
		/// Creation is accepted at any point and in any state; where a node may be created is
		/// decided elsewhere.
		/// </summary>
		protected override bool AllowCreate(
			PointF currentPoint, 
			InteractionState interactionState)
		{
			return true;
		}

		/// <summary>
		/// Modification is never refused here, so every handle drag and move goes through.
		/// </summary>
		protected override bool AllowModify(
			PointF currentPoint, 
			InteractionState interactionState)
		{
			return true;
		}

		/// <summary>
		/// No drop shadow.
		/// </summary>
		/// <param name="iGraphics">Output surface.</param>
		/// <param name="renderOptions">Configuration settings.</param>
		public override void DrawShadow(
			IGraphics iGraphics, 
			RenderOptions renderOptions)
		{
		}
		#endregion

		/// <summary>
		/// Each concrete item states whether it can be drawn or dropped.
		/// </summary>
		public abstract bool IsDrawable { get; }
		public abstract bool IsDroppable { get; }

		#region Handling resize

		/// <summary>
		/// Each handle is drawn as a white square with an outline. The outline is drawn after the
		/// fill so the fill does not cover it.
		/// </summary>
		protected static void DrawHandles(
			List<PointF> handlesList,
			IGraphics iGraphics,
			HandlesVisualStyle handlesVisualStyle,
			float handleSize)
		{
			float halfSize = handleSize / 2.0F;
			using (System.Drawing.Pen pen = handlesVisualStyle.HandlePen.CreateGdiPen())
			{
				using (System.Drawing.Pen fillPen = new System.Drawing.Pen(Color.White, handleSize))
				{
					foreach (PointF handlePoint in handlesList)
					{
						// A horizontal white stroke as thick as handleSize fills a handleSize
						// square. For example, handleSize 6 gives a stroke from X-3 to X+3 that is
						// 6 wide, covering a 6×6 square.
						iGraphics.DrawLine(
							fillPen,
							handlePoint.X - halfSize, handlePoint.Y,
							handlePoint.X + halfSize, handlePoint.Y);
						iGraphics.DrawRectangle(
							pen,
							handlePoint.X - halfSize, handlePoint.Y - halfSize,
							handleSize, handleSize);
					}
				}
			}
		}

		#endregion

		#region Testing relationship mouse-position / (absolute) position

		/// <summary>
		/// Tests whether mouse position "satisfes" absolute position.
		/// </summary>
		/// <remarks>
		/// This nearness threshold is used not only for selecting (resizing) an item,
		/// but also for selecting an end-point item.
		/// </remarks>
		/// <param name="mousePoint">Mouse position.</param>
		/// <param name="positionX">Absolute position (X).</param>
		/// <param name="positionY">Absolute position (Y).</param>
		/// <returns><c>true</c> if mouse position and does not exceed the nearness threshold; otherwise <c>false</c>.</returns>
		protected static bool TestForNear(PointF mousePoint, float positionX, float positionY)
		{
			// The test area is a square, not a circle, and its edges count as near. With threshold
			// 4 and position (10,10), the point (14,6) is near and (14.1,10) is not.
			if (mousePoint.X < positionX - CNearnessThreshold || mousePoint.X > positionX + CNearnessThreshold)
			{
				return false;
			}

			if (mousePoint.Y < positionY - CNearnessThreshold || mousePoint.Y > positionY + CNearnessThreshold)
			{
				return false;
			}

			return true;
		}
		#endregion
		#region Constants

		/// <summary>
		/// FloorplanBehavior also passes this value as the hit-test tolerance for finding nodes.
		/// </summary>
		internal const float CNearnessThreshold = 4.0F;
		#endregion
	}
	#endregion
}
