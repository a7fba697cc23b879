/*
 * Sets up the main window's diagram so mouse drags draw gauge nodes, and registers the gauge node
 * type with the diagram.
 */
using System.Windows;
using System.Windows.Controls;
using MindFusion.Diagramming.Wpf;

namespace MindFusion.Pack.Wpf.Samples.CS.GaugeDiagramNodes
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            Diagram.RegisterItemClass(typeof(GaugeNode), "my:GaugeNode", 1);

            // A drag that starts over an existing node draws nothing.
            diagram.CustomBehavior = new GaugeNodeBehavior(diagram);
            diagram.AdjustmentHandlesSize = 8;
            diagram.AlignToGrid = false;
        }
    }
}
