/*
 * Builds a sales chart over a SalesList. The constructor configures the axes, binds the list as
 * the data source, replaces the chart's series with two line series reading Turnover and Profit,
 * adds a legend and fills the line-type combo box. Event handlers then switch every series' line
 * type, add or remove scatter markers, or set and clear point labels. The line-type and scatter
 * handlers call UpdateChart to redraw.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using MindFusion.Charting.Wpf;

namespace Sales
{
    /// 
    /// Interaction logic for Window1.xaml
    /// 
    public partial class Window1 : Window
    {
        /// <summary>
        /// Marker brushes and shapes are indexed by series position: entry 0 serves the Turnover
        /// series and entry 1 the Profit series.
        /// </summary>
        List<Brush> scatterFills;
        List<Brush> scatterStrokes;
        List<ScatterType> scatterTypes;
        SalesList sales;

        public Window1()
        {
            sales = new SalesList();
            // The lists are filled before InitializeComponent, so they already exist if a handler
            // runs while the XAML loads.
            InitializeScatterSettings();

            InitializeComponent();

            lineChart1.YAxisSettings.Interval = 100;
            lineChart1.YAxisSettings.TitleOffset = 10;
            lineChart1.YAxisSettings.Title = "USD";
            // With the six sample months this gives 7, leaving one step of room past the last
            // point.
            lineChart1.XAxisSettings.MaxValue = sales.Count + 1;
            lineChart1.XAxisSettings.Tick = 5;

            lineChart1.DataSource = sales;
            // Clearing leaves only the two series added below. Series[0] is then Turnover and
            // Series[1] is Profit, which cbLabels_Checked and the scatter lists rely on.
            lineChart1.Series.Clear();

            LineSeries series1 = new LineSeries();
            series1.YDataPath = "Turnover";
            series1.Title = "Turnover";
            series1.StrokeThickness = 2;
            series1.Strokes.Add(new SolidColorBrush(Colors.Red));
            series1.Fills.Add(new SolidColorBrush(Colors.Red));
            series1.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            lineChart1.Series.Add(series1);

            LineSeries series2 = new LineSeries();
            series2.YDataPath = "Profit";
            series2.Title = "Profit";
            series2.Strokes.Add(new SolidColorBrush(Colors.Green));
            series2.Fills.Add(new SolidColorBrush(Colors.Green));
            series2.StrokeThickness = 2;
            series2.LabelFontFamily = new System.Windows.Media.FontFamily("Verdana");
            lineChart1.Series.Add(series2);

            ChartLegend legend = new ChartLegend();
            // The legend shares the chart's own series collection, so it lists the same series.
            legend.Series = lineChart1.Series;
            legend.BorderBrush = lineChart1.BorderBrush;
            legend.BorderThickness = new Thickness(1.0);
            legend.Background = new SolidColorBrush(Color.FromRgb(250, 250, 250));
            LayoutPanel.SetDock(legend, Dock.Right);
            legend.VerticalAlignment = VerticalAlignment.Top;
            legend.CornerRadius = new CornerRadius(5);
            legend.Margin = new Thickness(5);
            lineChart1.Legends.Add(legend);

            // Item order must match the case numbers in cbLineType_SelectionChanged.
            cbLineType.Items.Add("Area2D");
            cbLineType.Items.Add("Area2DStack");
            cbLineType.Items.Add("Line");
            cbLineType.Items.Add("Scatter");
        }

        private void InitializeScatterSettings()
        {
            scatterFills = new List<Brush>(2);
            scatterFills.Add(Brushes.Pink);
            scatterFills.Add(Brushes.LightGreen);

            scatterStrokes = new List<Brush>(2);
            scatterStrokes.Add(Brushes.Red);
            scatterStrokes.Add(Brushes.Green);

            scatterTypes = new List<ScatterType>(2);
            scatterTypes.Add(ScatterType.RightArrow);
            scatterTypes.Add(ScatterType.Ellipse);
        }

        private void cbLineType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach( LineSeries ls in lineChart1.Series )
            {
                // Each series gets the same type. A SelectedIndex of -1 matches no case and leaves
                // the types unchanged.
                switch( cbLineType.SelectedIndex )
                {
                    case 0: ls.LineType = LineType.Area2D; break;
                    case 1: ls.LineType = LineType.Area2DStack; break;
                    case 2: ls.LineType = LineType.Line; break;
                    // Checking cbScatter raises its Checked handler when it was unchecked, which
                    // adds markers so scatter points are visible.
                    case 3: ls.LineType = LineType.Scatter; cbScatter.IsChecked = true; break;
                }
            }

            lineChart1.UpdateChart();
        }

        /// <summary>
        /// Each call appends one more stroke brush and one more fill brush to the series'
        /// collections rather than replacing them.
        /// </summary>
        private void addScatter(int index)
        {
            LineSeries ls = lineChart1.Series[index] as LineSeries;
            // An index above 1 throws ArgumentOutOfRangeException, since each settings list holds
            // two entries.
            ls.ScatterType = scatterTypes[index];
            ls.ScatterSize = 13;
            ls.ScatterStrokes.Add(scatterStrokes[index]);
            ls.ScatterStrokeThickness = 1;
            ls.ScatterFills.Add(scatterFills[index]);
        }

        private void removeScatter(int index)
        {
            LineSeries ls = lineChart1.Series[index] as LineSeries;
            // Only the marker shape is reset; brushes added by addScatter stay in the series'
            // collections.
            ls.ScatterType = ScatterType.None;
        }

        private void cbScatter_Checked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < lineChart1.Series.Count; i++)
            {
                addScatter(i);
            }
            lineChart1.UpdateChart();
        }

        private void cbScatter_Unchecked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < lineChart1.Series.Count; i++)
            {
                removeScatter(i);
            }
            lineChart1.UpdateChart();
        }

        private void cbLabels_Checked(object sender, RoutedEventArgs e)
        {
            // The guard skips labelling when fewer than two series exist; otherwise index 0 is
            // taken as Turnover and index 1 as Profit, following the constructor's order.
            if (lineChart1.Series.Count >= 2)
            {
                LineSeries turnoverSeries = lineChart1.Series[0] as LineSeries;
                turnoverSeries.LabelPath = "Turnover";
                LineSeries profitSeries = lineChart1.Series[1] as LineSeries;
                profitSeries.LabelPath = "Profit";
            }
        }

        private void cbLabels_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach( LineSeries ls in lineChart1.Series )
            {
                // An empty path clears each series' label binding.
                ls.LabelPath = "";
            }
        }
    }
}
