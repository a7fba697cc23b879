/*
 * Table furniture node that is both drawable and droppable; its constructors only forward to the
 * furniture base class.
 */
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using System.Drawing;

namespace FloorplanDesigner
{
    public class NodeTable : NodeFurnitureBase
    {

        public NodeTable()
            : base(PointF.Empty, 0f, 0f)
        {
        }

        /// <summary>
        /// A table placed at a point gets a default size of 75 by 55, while the parameterless
        /// constructor passes zero size at the empty point.
        /// </summary>
        public NodeTable(PointF startPoint)
            : base(startPoint, 75f, 55f)
        {
        }

        public NodeTable(NodeTable copyFrom)
            : base(copyFrom)
        {
        }

        public override bool IsDrawable
        {
            get { return true; }
        }

        public override bool IsDroppable
        {
            get { return true; }
        }
    }
}
