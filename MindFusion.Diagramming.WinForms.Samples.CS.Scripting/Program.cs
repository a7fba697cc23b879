/*
 * Starts the scripting sample: visual styles on, then MainForm as the main window.
 */
using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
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
