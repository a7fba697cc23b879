/*
 * Door node that is droppable but not drawable; all other behaviour comes from its base node
 * class.
 */
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Drawing;

namespace FloorplanDesigner
{
    public class NodeDoor : NodeItemBase
    {
        public override bool IsDrawable
        {
            get { return false; }
        }

        public override bool IsDroppable
        {
            get { return true; }
        }
    }
}
