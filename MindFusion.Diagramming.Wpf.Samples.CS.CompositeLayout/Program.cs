/*
 * Starts the WPF composite layout sample by running MainWindow in a new Application.
 */
using System;

namespace MindFusion.Diagramming.Wpf.Samples.CS.CompositeLayout
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			new System.Windows.Application().Run(new MainWindow());
		}
	}
}
