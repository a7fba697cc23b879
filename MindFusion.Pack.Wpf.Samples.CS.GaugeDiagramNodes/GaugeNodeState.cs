using MindFusion.Diagramming.Wpf;

namespace MindFusion.Pack.Wpf.Samples.CS.GaugeDiagramNodes
{
    /// <summary>
    /// Stores the state of an node.
    /// </summary>
    public class GaugeNodeState : DiagramItemState
    {
        /// <summary>
        /// Stores the value of the Value property.
        /// </summary>
        public double Value;
    }
}
