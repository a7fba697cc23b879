/*
 * Starts the WPF app: Main builds the App, sets Window1.xaml as the startup window, then runs the
 * message loop.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BarChart
{
	public partial class App : Application
	{
		#region InitializeComponent

		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			base.StartupUri = new Uri("Window1.xaml", UriKind.Relative);
		}

		#endregion

		#region Main

		[STAThread]
		[DebuggerNonUserCode]
		public static void Main()
		{
			App app = new App();
			// Must come before Run, which opens the StartupUri window set here.
			app.InitializeComponent();
			app.Run();
		}

		#endregion
	}
}
