/*
 * Starts the WPF application on an STA thread, opening Window1.xaml as its first window.
 */
namespace FormEditor
{

	using System;
	using System.Windows;

	public class App: Application
	{
		
		[System.Diagnostics.DebuggerNonUserCode()]
		public void InitializeComponent()
		{
			StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
		}


		[System.Diagnostics.DebuggerNonUserCode(), System.STAThreadAttribute()]
		public static void Main()
		{
			var app = new FormEditor.App();
			// StartupUri must be set before Run, which opens that window.
			app.InitializeComponent();
			app.Run();
		}


	}
}
