/*
 * Internal wall node drawn in blue at width 7; it is drawable but not droppable.
 */
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using System.Drawing;
using MindFusion.Drawing;

namespace FloorplanDesigner
{
    public class NodeWallInternal : NodeWallBase
    {
        /// <summary>
        /// The parameterless and point-only constructors pass length zero, so bounds and
        /// orientation are left for interactive creation, while a positive length builds a fixed
        /// wall at once.
        /// </summary>
        public NodeWallInternal()
            : this(PointF.Empty, 0, false)
        {
        }

        public NodeWallInternal(PointF startPoint)
            : this(startPoint, 0, false)
        {
        }

        public NodeWallInternal(PointF startPoint, int initialWallLength, bool isVertical)
            : base(System.Drawing.Color.Blue, 7.0f, startPoint, initialWallLength, isVertical)
        {
        }

        public NodeWallInternal(NodeWallInternal copyFrom)
            : base(copyFrom)
        {
        }

        public override bool IsDrawable
        {
            get { return true; }
        }

        public override bool IsDroppable
        {
            get { return false; }
        }
    }
}
