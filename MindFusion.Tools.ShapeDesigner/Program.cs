/*
 * Starts the Shape Designer: visual styles on, then MainForm as the main window.
 */
using System;
using System.Windows.Forms;

namespace MindFusion.Tools.ShapeDesigner
{
  static class Program
  {
    [STAThread]
    static void Main()
    {
      Application.EnableVisualStyles();
      Application.Run(new MainForm());
    }
  }
}
