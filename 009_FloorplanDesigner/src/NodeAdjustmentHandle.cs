using MindFusion.Diagramming;

namespace FloorplanDesigner
{
	/// <summary>A handle of a floor plan item, named by its EHandleId.</summary>
	public class NodeAdjustmentHandle : AdjustmentHandle
	{
		public NodeAdjustmentHandle(EHandleId handleId)
			: base((int)handleId)
		{
		}

		public NodeAdjustmentHandle(int handleIndex)
			: base(handleIndex)
		{
		}

		public EHandleId HandleType
		{
			get { return (EHandleId)Index; }
		}
	}
}
