/*
 * Starts the WPF application on a single-threaded apartment thread and opens MainWindow.xaml,
 * resolved relative to the application, as its first window.
 */
using System;
using System.Windows;

namespace MindFusion.Pack.Wpf.Samples.CS.GaugeDiagramNodes
{
    public class App : Application
    {
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {

            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            App app = new App();
            // Must run before Run so the startup window is set.
            app.InitializeComponent();
            app.Run();
        }
    }
}
