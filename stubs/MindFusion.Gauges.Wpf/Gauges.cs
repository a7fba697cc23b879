// Compile-level stand-in for MindFusion.Gauges.Wpf: the oval gauge, its scales and pointers hold
// their values; nothing is drawn.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.Gauges.Wpf
{
	public class Pointer : FrameworkElement
	{
		public double Value { get; set; }
	}

	public class OvalScale : FrameworkElement
	{
		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 100;
		public ObservableCollection<Pointer> Pointers { get; } = new ObservableCollection<Pointer>();
	}

	public class OvalGauge : Control
	{
		public ObservableCollection<OvalScale> Scales { get; } = new ObservableCollection<OvalScale>();
	}
}
