using System.Windows;
using System.Windows.Media;
using MindFusion.Diagramming.Wpf;

namespace MindFusion.Pack.Wpf.Samples.CS.GaugeDiagramNodes
{
    /// <summary>
    /// Represents a node that consists of a metallic frame hosting a moving needle marking the value.
    /// </summary>
    public class GaugeNode : TemplatedNode
    {
        /// <summary>
        /// Cached type used when registering the dependency property in the static constructor
        /// below.
        /// </summary>
        static readonly System.Type ThisType;

        /// <summary>
        /// Runs once before any instance exists, so ValueProperty is registered before the Value
        /// accessors can call GetValue or SetValue.
        /// </summary>
        static GaugeNode()
        {
            ThisType = typeof(GaugeNode);
            // New nodes start at 0.0 until Value is assigned, which is also what copying, loading
            // and undo then carry over.
            ValueProperty = DependencyProperty.Register("Value", typeof(double), ThisType, new PropertyMetadata(0.0));
            // Points the default style key at GaugeNode itself, so WPF looks up a style keyed by
            // this type for the node's template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(GaugeNode),
                new FrameworkPropertyMetadata(typeof(GaugeNode)));
        }

        /// <summary>
        /// Initializes a new instance of the <b>GaugeNode</b> class.
        /// </summary>
        public GaugeNode()
        {
        }

        /// <summary>
        /// Intitializes a new instance of the <b>GaugeNode</b> class with the specific prototype node.
        /// </summary>
        /// <param name="prototype">Instance of <b>GaugeNode</b> used as prototype for copying
        /// appearance and behaviors of this node.</param>
        public GaugeNode(GaugeNode prototype)
            : base(prototype)
        {
            // The base copy constructor does not know about Value, so copies would fall back to
            // the 0.0 default without this line.
            Value = prototype.Value;
        }

        /// <summary>
        /// Draws the node.
        /// </summary>
        /// <param name="graphics">DrawingContext object used to draw the node.</param>
        /// <param name="options">RenderOptions to be used when rendering.</param>
        public override void Draw(DrawingContext graphics, MindFusion.Diagramming.Wpf.RenderOptions options)
        {
        }
        
        /// <summary>
        /// Saves node data to the specified XML element.
        /// </summary>
        /// <param name="xmlElement">XML element to write node data to.</param>
        /// <param name="context">XmlPersistContext to be used when saving data to XML.</param>
        protected override void SaveToXml(
            System.Xml.XmlElement xmlElement,
            XmlPersistContext context)
        {
            base.SaveToXml(xmlElement, context);
            // Written under the name "Value"; LoadFromXml must read the same name or saved values
            // come back lost.
            context.WriteDouble(Value, "Value", xmlElement);
        }

        /// <summary>
        /// Loads node data from an XML element.
        /// </summary>
        /// <param name="xmlElement">XML element to load data from.</param>  
        /// <param name="context">XmlPersistContext to be used when loading from XML.</param>  
        protected override void LoadFromXml(
            System.Xml.XmlElement xmlElement,
            XmlPersistContext context)
        {
            base.LoadFromXml(xmlElement, context);
            // Base data is read first, mirroring the order in SaveToXml.
            this.Value = context.ReadDouble("Value", xmlElement);
        }

        /// <summary>
        /// Allocates a state object that stores changes to the item state.
        /// </summary>
        /// <returns>Item state object.</returns>
        protected override DiagramItemState CreateState()
        {
            // Must return GaugeNodeState, because SaveState and RestoreState cast to it and would
            // get null from any other state type.
            return new GaugeNodeState();
        }

        /// <summary>
        /// Stores changes to the item state in a state object.
        /// </summary>
        /// <param name="state">State object to receive changes.</param>
        protected override void SaveState(DiagramItemState state)
        {
            base.SaveState(state);

            // The "as" cast yields null for a state not created by CreateState, and the next line
            // would then throw.
            var gaugeState = state as GaugeNodeState;
            gaugeState.Value = Value;
        }

        /// <summary>
        /// Restores item state stored in the specified state object.
        /// </summary>
        /// <param name="itemState">State object that contains item state information.</param>
        protected override void RestoreState(DiagramItemState itemState)
        {
            base.RestoreState(itemState);

            var gaugeState = itemState as GaugeNodeState;
            // Restoring Value here is what lets undo and redo bring back the needle position.
            Value = gaugeState.Value;
        }

        /// <summary>
        /// The Value property defines the current value of the node.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Identifies the "Value" dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty;
    }
}
