using MindFusion.Diagramming;
using System.Drawing;

namespace FloorplanDesigner
{
	/// <summary>
	/// The desk draws as the plain rectangle from its base class. The parameterless constructor
	/// passes PointF.Empty, so the 40×55 size applies only when a start point is given.
	/// </summary>
	public class NodeDesk : NodeFurnitureBase
	{
		#region Constructors / Destructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public NodeDesk()
			: base(PointF.Empty, 0.0F, 0.0F)
		{
		}

		/// <summary>
		/// Non-default constructor.
		/// </summary>
		/// <param name="startPoint">Initial position.</param>
		public NodeDesk(PointF startPoint)
			: base(startPoint, 40.0F, 55.0F)
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="copyFrom">Originating item.</param>
		public NodeDesk(NodeDesk copyFrom)
			: base(copyFrom)
		{
		}
		#endregion

		public override bool IsDrawable { get { return true; } }
		public override bool IsDroppable { get { return true; } }
	}
}
