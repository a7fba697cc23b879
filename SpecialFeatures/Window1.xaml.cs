/*
 * Shows a bar chart of six months of profit with a grid and a legend, and lets the user change
 * grid and legend layout at run time. The constructor builds a SalesList and binds the chart to
 * it. The legend takes its labels from the chart's X labels and its colors from the series' fill
 * collection, so each bar and its legend entry stay in step. Four combo boxes are filled with text
 * items. Their SelectionChanged handlers map the selected index to a grid type, a legend alignment
 * or a dock side, so each list's item order must match its handler's case order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MindFusion.Charting.Wpf;

namespace SpecialFeatures
{
  /// <summary>
  /// Demonstrates how to use legend, grid and other special features. 
  /// </summary>
  public partial class Window1 : Window
  {
    public Window1()
    {
      InitializeComponent();

      // create demo table
      sales = new SalesList();

      // bind bar chart to demo table
      barChart1.DataSource = sales;
      // Each bar is labelled with the Month property of its MonthlySales row, for example "Jan".
      barChart1.XLabelPath = "Month";
      // The highest profit is 313.45, so an interval of 50 puts the Y ticks at 0, 50, 100, and so
      // on.
      barChart1.YAxisSettings.Interval = 50;

      // define grid lines
      barChart1.GridType = GridType.Horizontal;
      // The fills are cleared first so that only these two half-transparent colors (alpha 120 of
      // 255) alternate between grid bands.
      barChart1.GridFills.Clear();
      barChart1.GridFills.Add(new SolidColorBrush(Color.FromArgb(120, 199, 199, 199)));
      barChart1.GridFills.Add(new SolidColorBrush(Color.FromArgb(120, 245, 245, 245)));
      barChart1.GridStrokes.Clear();
      barChart1.GridStrokes.Add(Brushes.Gray);

      // bind series to profit value
      BarSeries bs = barChart1.Series[0] as BarSeries;
      // Each bar's height is that row's Profit value, for example 145.62 for "Jan".
      bs.YDataPath = "Profit";

      // add 6 different colors to the series
      bs.Fills.Add(Brushes.Yellow);
      // There are six fills for the six rows of SalesList, so each month gets its own color. The
      // legend later reads this same collection.
      bs.Fills.Add(Brushes.SlateGray);
      bs.Fills.Add(Brushes.Orange);
      bs.Fills.Add(Brushes.LightGreen);
      bs.Fills.Add(Brushes.Violet);
      bs.Fills.Add(Brushes.LightSteelBlue);

      // create a legend
      legend = new SeriesLegend();
      legend.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 206, 206, 255));
      legend.Background = new SolidColorBrush(Colors.WhiteSmoke);
      legend.BorderThickness = new Thickness(1);
      legend.CornerRadius = new CornerRadius(3);

      // bind legend label to month
      legend.LabelsSource = barChart1.XLabels;

      // bind legend brushes to series fills
      legend.BrushesSource = bs.Fills;

      // define legend position
      LayoutPanel.SetDock(legend, Dock.Right);
      // The dock side and top alignment set here match the initial combo box selections made
      // below: "Right" at index 2 and "Top" at index 2.
      legend.VerticalAlignment = VerticalAlignment.Top;
      legend.Margin = new Thickness(10);
      legend.Padding = new Thickness(3);

      // add legend to the chart
      barChart1.Legends.Add(legend);

      // setup some comboboxes with specific values
      cbGridType.Items.Add("Horizontal");
      // Items are added in the order of the handler's cases: 0 is Horizontal, 1 is Vertical, and 2
      // is "Cross", which maps to GridType.Crossed.
      cbGridType.Items.Add("Vertical");
      cbGridType.Items.Add("Cross");
      cbGridType.SelectedIndex = 0;

      cbLegendPosition.Items.Add("Bottom");
      cbLegendPosition.Items.Add("Left");
      cbLegendPosition.Items.Add("Right");
      cbLegendPosition.Items.Add("Top");
      // Index 2 is "Right". The legend field is assigned above, so a handler raised by this
      // selection finds it set.
      cbLegendPosition.SelectedIndex = 2;

      cbHorLegendAlignment.Items.Add("Center");
      cbHorLegendAlignment.Items.Add("Left");
      cbHorLegendAlignment.Items.Add("Right");
      cbHorLegendAlignment.SelectedIndex = 1;

      cbVertLegendAlignment.Items.Add("Bottom");
      cbVertLegendAlignment.Items.Add("Center");
      cbVertLegendAlignment.Items.Add("Top");
      cbVertLegendAlignment.SelectedIndex = 2;
    }

    /// <summary>
    /// This is the chart's data source. It is kept in a field so the rows stay reachable after
    /// construction.
    /// </summary>
    private SalesList sales;

    private SeriesLegend legend;

    private void cbGridType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // An index of -1, which means nothing is selected, matches no case and leaves the grid
      // unchanged.
      switch (cbGridType.SelectedIndex)
      {
        case 0:
          barChart1.GridType = GridType.Horizontal;
          break;
        case 1:
          barChart1.GridType = GridType.Vertical;
          break;
        case 2:
          barChart1.GridType = GridType.Crossed;
          break;
      }
    }

    private void cbHorLegendAlignment_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      switch (cbHorLegendAlignment.SelectedIndex)
      {
        case 0:
          legend.HorizontalAlignment = HorizontalAlignment.Center;
          break;
        case 1:
          legend.HorizontalAlignment = HorizontalAlignment.Left;
          break;
        case 2:
          legend.HorizontalAlignment = HorizontalAlignment.Right;
          break;
      }
    }

    private void cbVertLegendAlignment_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      switch (cbVertLegendAlignment.SelectedIndex)
      {
        case 0:
          legend.VerticalAlignment = VerticalAlignment.Bottom;
          break;
        case 1:
          legend.VerticalAlignment = VerticalAlignment.Center;
          break;
        case 2:
          legend.VerticalAlignment = VerticalAlignment.Top;
          break;
      }
    }

    private void cbLegendPosition_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      switch (cbLegendPosition.SelectedIndex)
      {
        case 0:
          // Docking the legend on another side moves it within the chart's layout panel without
          // recreating it.
          LayoutPanel.SetDock(legend, Dock.Bottom);
          break;
        case 1:
          LayoutPanel.SetDock(legend, Dock.Left);
          break;
        case 2:
          LayoutPanel.SetDock(legend, Dock.Right);
          break;
        case 3:
          LayoutPanel.SetDock(legend, Dock.Top);
          break;
      }
    }
  }
}
