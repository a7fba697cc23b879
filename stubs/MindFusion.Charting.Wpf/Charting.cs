// Compile-level stand-in for MindFusion.Charting.Wpf: charts, series, axes and legends hold their
// values and collections; nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MindFusion.Charting.Wpf
{
	public enum LabelType { Numeric, Custom, PieceItemYValueY, PieceMember, PieceValueY }
	public enum BarType { BarChart, Histogram, Overlay, Stacked, HorizontalOverlay, HorizontalStacked }
	public enum PieType { Pie, DefaultArc }
	public enum LineType { Line, Area2D, Area2DStack, Scatter }
	public enum ScatterType { None, RightArrow, Ellipse }
	public enum GridType { Horizontal, Vertical, Crossed }

	public class Series : FrameworkElement
	{
		public string Title { get; set; }
		public ObservableCollection<Brush> Fills { get; set; } = new ObservableCollection<Brush>();
		public ObservableCollection<Brush> Strokes { get; set; } = new ObservableCollection<Brush>();
		public FontFamily LabelFontFamily { get; set; }
	}

	public class SeriesCollection : ObservableCollection<Series> { }

	public class BarSeries : Series
	{
		public BarType BarType { get; set; }
		public IList<double> XData { get; set; } = new List<double>();
		public IList<double> YData { get; set; } = new List<double>();
		public string XDataPath { get; set; }
		public string YDataPath { get; set; }
	}

	public class LineSeries : Series
	{
		public string YDataPath { get; set; }
		public double StrokeThickness { get; set; }
		public LineType LineType { get; set; }
		public ScatterType ScatterType { get; set; }
		public double ScatterSize { get; set; }
		public ObservableCollection<Brush> ScatterStrokes { get; set; } = new ObservableCollection<Brush>();
		public ObservableCollection<Brush> ScatterFills { get; set; } = new ObservableCollection<Brush>();
		public double ScatterStrokeThickness { get; set; }
		public string LabelPath { get; set; }
	}

	public class PieSeries : Series
	{
		public LabelType OuterLabelType { get; set; }
		public LabelType InnerLabelType { get; set; }
		public double OuterLabelOffset { get; set; }
		public string OuterLabelPath { get; set; }
		public string DataPath { get; set; }
		public IList<double> DetachedPiecesList { get; set; } = new List<double>();
		public PieType PieType { get; set; }
	}

	public class AxisSettings
	{
		public double Interval { get; set; }
		public string Title { get; set; }
		public LabelType LabelType { get; set; }
		public double TitleOffset { get; set; }
		public double MaxValue { get; set; }
		public double Tick { get; set; }
	}

	public class Legend : Control
	{
		public CornerRadius CornerRadius { get; set; }
	}

	public class LegendCollection : ObservableCollection<Legend> { }

	public class ChartLegend : Legend
	{
		public SeriesCollection Series { get; set; }
	}

	public class SeriesLegend : Legend
	{
		public IEnumerable LabelsSource { get; set; }
		public IEnumerable BrushesSource { get; set; }
	}

	public class Chart : Control
	{
		public object DataSource { get; set; }
		public SeriesCollection Series { get; } = new SeriesCollection();
		public LegendCollection Legends { get; } = new LegendCollection();
		public FontFamily TitleFontFamily { get; set; }

		public void UpdateChart()
		{
			// Here UpdateChart only asks WPF to repaint the control, whereas in MindFusion's chart
			// it rebuilds the chart from its data source, series and settings.
			InvalidateVisual();
		}
	}

	public class BiaxialChart : Chart
	{
		public AxisSettings XAxisSettings { get; } = new AxisSettings();
		public AxisSettings YAxisSettings { get; } = new AxisSettings();
		public string XLabelPath { get; set; }
		public string YLabelPath { get; set; }
		public GridType GridType { get; set; }
		public ObservableCollection<Brush> GridFills { get; } = new ObservableCollection<Brush>();
		public ObservableCollection<Brush> GridStrokes { get; } = new ObservableCollection<Brush>();
		public IList<string> XLabels { get; } = new List<string>();
	}

	public class BarChart : BiaxialChart { }
	public class LineChart : BiaxialChart { }
	public class PieChart : Chart { }

	public static class LayoutPanel
	{
		public static void SetDock(UIElement element, Dock dock)
		{
			DockPanel.SetDock(element, dock);
		}
	}
}
