using System.Windows;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Behaviors;

namespace MindFusion.Pack.Wpf.Samples.CS.GaugeDiagramNodes
{
    /// <summary>
    /// Defines custom behavior that creates the <b>GaugeNode</b> when the user drags with the mouse.
    /// </summary>
    public class GaugeNodeBehavior : DrawNodesBehavior
    {
        /// <summary>
        /// Initializes a new instance of the <b>GaugeNodeBehavior</b> class.
        /// </summary>
        /// <param name="diagram">Instance of the <b>Diagram</b> class that uses the behavior.</param>
        public GaugeNodeBehavior(Diagram diagram)
            : base(diagram)
        {
        }

        /// <summary>
        /// Creates a node that will be drawn when the user finally clicks with the mouse.
        /// </summary>
        /// <returns>Instance of the node to be drawn.</returns>
        protected override DiagramNode CreateNode()
        {
            return new GaugeNode();
        }

        /// <summary>
        /// Starts drawing when the user drags with the mouse.
        /// </summary>
        /// <param name="point">The current mouse position in diagram coordinates.</param>
        /// <returns>Interaction state object that controls the interaction or <b>null</b>.</returns>
        public override InteractionState StartDraw(Point point)
        {
            // Dragging that starts on an existing node is left alone, so only empty canvas space
            // creates a gauge.
            if (Diagram.GetNodeAt(point) != null)
                return null;

            // Returning null above means no drawing interaction starts for that drag.
            return base.StartDraw(point);
        }
    }
}
