/*
 * Sets up the window's pie chart and wires its option checkboxes. The constructor binds the list
 * box to six piece trackers that share pieChart1, binds the chart to the sales list, and
 * configures the first series' labels, data paths, detach array, fonts and colors. Each checkbox
 * handler fetches that same series and switches one setting. The doughnut handlers also call
 * UpdateChart, while the label handlers do not.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MindFusion.Charting.Wpf;

namespace PieChart
{
    public partial class Window1 : Window
    {

        SalesList sales;
        PieceOutTrackerList pieceOutIndexes;

        public Window1()
        {
            InitializeComponent();

            // The trackers are created before the detach array exists. This order works because
            // they only touch the array when IsOut changes, after the constructor has finished.
            pieceOutIndexes = new PieceOutTrackerList(pieChart1);
            listBox1.ItemsSource = pieceOutIndexes;

            sales = new SalesList();
            pieChart1.DataSource = sales;
            PieSeries p1 = (PieSeries)pieChart1.Series[0];

            // This starting value equals the checked outer-label choice, so the initial view
            // matches what cb_OuterLabels_Checked sets.
            p1.OuterLabelType = LabelType.PieceItemYValueY;
            p1.OuterLabelOffset = 10 ;
            p1.OuterLabelPath = "Month";
            p1.DataPath = "Profit";
            // Holds six zeros, one per tracker index from 0 to 5; its length must cover every
            // tracker index.
            p1.DetachedPiecesList = new double[6];
            p1.LabelFontFamily = new FontFamily("Arial");
            pieChart1.TitleFontFamily = new FontFamily("Arial");
            pieChart1.HorizontalContentAlignment = HorizontalAlignment.Center;
            pieChart1.VerticalContentAlignment = VerticalAlignment.Center;

            // Fills and strokes list the same six colors in the same order.
            p1.Fills.Add(Brushes.Red);
            p1.Fills.Add(Brushes.Yellow);
            p1.Fills.Add(Brushes.Green);
            p1.Fills.Add(Brushes.Violet);
            p1.Fills.Add(Brushes.SkyBlue);
            p1.Fills.Add(Brushes.Pink);
            p1.Strokes.Add(Brushes.Red);
            p1.Strokes.Add(Brushes.Yellow);
            p1.Strokes.Add(Brushes.Green);
            p1.Strokes.Add(Brushes.Violet);
            p1.Strokes.Add(Brushes.SkyBlue);
            p1.Strokes.Add(Brushes.Pink);
        }

        private void cb_InnerLabels_Checked(object sender, RoutedEventArgs e)
        {
            PieSeries p1 = (PieSeries)pieChart1.Series[0];
            p1.InnerLabelType = LabelType.PieceMember;
        }

        private void cb_InnerLabels_Unchecked(object sender, RoutedEventArgs e)
        {
            PieSeries p1 = (PieSeries)pieChart1.Series[0];
            p1.InnerLabelType = LabelType.PieceValueY;
        }

        private void cb_OuterLabels_Checked(object sender, RoutedEventArgs e)
        {
            PieSeries p1 = (PieSeries)pieChart1.Series[0];
            p1.OuterLabelType = LabelType.PieceItemYValueY;
        }

        private void cb_OuterLabels_Unchecked(object sender, RoutedEventArgs e)
        {
            PieSeries p1 = (PieSeries)pieChart1.Series[0];
            p1.OuterLabelType = LabelType.PieceValueY;
        }

        private void cb_Doughnut_Checked(object sender, RoutedEventArgs e)
        {
            PieSeries p1 = (PieSeries)pieChart1.Series[0];
            p1.PieType = PieType.DefaultArc;
            pieChart1.UpdateChart();
        }

        private void cb_Doughnut_Unchecked(object sender, RoutedEventArgs e)
        {
            PieSeries p1 = (PieSeries)pieChart1.Series[0];
            p1.PieType = PieType.Pie;
            pieChart1.UpdateChart();
        }
    }
}
