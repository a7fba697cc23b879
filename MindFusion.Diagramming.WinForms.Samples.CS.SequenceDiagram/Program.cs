/*
 * Starts the sample: sets up visual styles and text rendering, then runs MainForm on an STA thread
 * until it closes.
 */
using System;
using System.Windows.Forms;

using MindFusion.Diagramming;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SequenceDiagram
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }

}
