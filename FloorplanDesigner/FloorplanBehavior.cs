using System;
using System.Drawing;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Behaviors;
// System.Action, now in mscorlib, would otherwise make Action ambiguous.
using Action = MindFusion.Diagramming.Action;

namespace FloorplanDesigner
{
	#region New behavior class to allow resize
	/// <summary>
	/// New behavior (lets us resize a furniture item).
	/// </summary>
	public class FloorplanBehavior : BehaviorBase
	{
		#region Constructors / Destructor

		/// <summary>
		/// Non-default constructor.
		/// </summary>
		/// <param name="formMain">Containing form.</param>
		/// <param name="diagramView">Owning view.</param>
		public FloorplanBehavior(FormMain formMain, DiagramView diagramView)
			: base(diagramView)
		{
			_formMain = formMain;
		}
		#endregion

		#region Overridden behavior methods

		/// <summary>
		/// Called as the mouse is moved with no button pressed.
		/// </summary>
		/// <param name="currentPoint">Coordinates of the mouse pointer.</param>
		/// <param name="startInteraction">Output parameter, should be set to <c>true</c> if interaction should be started, otherwise should be set to <c>false</c>.</param>
		/// <returns>Cursor shape as a <see cref="CursorHint"/> enum.</returns>
		public override CursorHint SetMouseCursor(
			PointF currentPoint,
			out bool startInteraction)
		{
			EHandleId handleId;
			// The returned node is not needed here; only the handle id picks the cursor.
			GetNodeAndHandle(currentPoint, out handleId);

			// Every recognised handle, including move and rotate, starts an interaction; only the
			// default branch turns it off.
			startInteraction = true;
			switch (handleId)
			{
				// Opposite corners share a cursor: top-left and bottom-right use Diagonal1,
				// top-right and bottom-left use Diagonal2.
				case EHandleId.eTopLeft:
					return CursorHint.ResizeDiagonal1;
				case EHandleId.eTopRight:
					return CursorHint.ResizeDiagonal2;
				case EHandleId.eBottomRight:
					return CursorHint.ResizeDiagonal1;
				case EHandleId.eBottomLeft:
					return CursorHint.ResizeDiagonal2;
				case EHandleId.eTopCenter:
					return CursorHint.ResizeVertical;
				case EHandleId.eRightCenter:
					return CursorHint.ResizeHorizontal;
				case EHandleId.eBottomCenter:
					return CursorHint.ResizeVertical;
				case EHandleId.eLeftCenter:
					return CursorHint.ResizeHorizontal;
				case EHandleId.eMoveHandle:
					return CursorHint.Move;
				case EHandleId.eRotateHandle:
					return CursorHint.Rotate;
				default:
					startInteraction = false;
					return CursorHint.Pointer;
			}
		}

		/// <summary>
		/// Called when a drawing interaction is started.
		/// </summary>
		/// <param name="startPoint">Interaction start point.</param>
		/// <returns>The article the behavioe creates; can be <c>null</c>.</returns>
		public override InteractionState StartDraw(PointF startPoint)
		{
			EHandleId handleId;
			// Are we hitting a node, or a node handle?
			NodeItemBase nodeItem = GetNodeAndHandle(startPoint, out handleId);

			// Handles are tested before the negative-coordinate check. A node's handle therefore
			// stays usable even when the mouse sits at a negative coordinate.
			if (handleId != EHandleId.eUnknown)
			{
				// Hitting a node handle
				return new InteractionState(
					nodeItem, new NodeAdjustmentHandle(handleId), Action.Modify);
			}

			// Nothing is created left of or above the origin.
			if (startPoint.X < 0 || startPoint.Y < 0)
			{
				// For negative coordinates, we don't allow any interactions
				return new InteractionState(null, null, Action.None);
			}

			//	Here - we are not hitting a node
			//  If we are hitting an empty area, we create a new node.
			//	But first, we need to determine which object to create

			nodeItem =_formMain.GetNewNode(startPoint, ENodeRequirement.eDrawable);

			// A null from GetNewNode means there is nothing to create, so no interaction starts.
			if (nodeItem != null)
			{
				return new InteractionState(nodeItem, null, Action.Create);
			}
			else
			{
				return new InteractionState(null, null, Action.None);
			}
		}

		/// <summary>
		/// Gets the DiagramNode, with which the mouse is interacting
		/// as well as the ID of the selected handle, if any.
		/// </summary>
		/// <param name="mousePoint">Mouse position.</param>
		/// <param name="handleId">Enumeration.</param>
		/// <returns>Found node.</returns>
		private NodeItemBase GetNodeAndHandle(
			PointF mousePoint, out EHandleId handleId)
		{
			handleId = EHandleId.eUnknown;
			// Nodes that are not NodeItemBase give null here, the same as empty space.
			NodeItemBase nodeItem =
				Diagram.GetNodeAt(mousePoint, NodeItemBase.CNearnessThreshold) as NodeItemBase;
			if (nodeItem == null)
			{
				return null;
			}

			NodeAdjustmentHandle nodeAdjustmentHandle =
				nodeItem.HitTestHandle(mousePoint) as NodeAdjustmentHandle;

			// A node hit away from any NodeAdjustmentHandle is still returned, with handleId left
			// at eUnknown.
			if (nodeAdjustmentHandle != null)
			{
				handleId = nodeAdjustmentHandle.HandleType;
			}
			return nodeItem;
		}
		#endregion

		#region Private data

		private readonly FormMain _formMain;
		#endregion
	}
	#endregion
}
