using System.Windows;

namespace MindFusion.Gauges.Wpf.Samples.CS.ResourceMonitor {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {
    }
}
