/*
 * Entry point: turns on visual styles and runs MainForm as the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner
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
