using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.PdfExporter
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must run before any control is created, so before MainForm.
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
