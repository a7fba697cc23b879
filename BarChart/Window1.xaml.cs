using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MindFusion.Charting.Wpf;


namespace BarChart
{
	/// <summary>
	/// Interaction logic for Window1.xaml
	/// </summary>

	public partial class Window1 : Window
	{
		SalesList sales;
		/// <summary>
		/// Bar positions 1 to 6, one per month in sales; shared by every series as XData when
		/// vertical or YData when horizontal.
		/// </summary>
		List<double> data;
		
		#region Constructors

		/// <summary>
		/// Nothing is selected in the combo box yet, so the chart shows no series until the user
		/// picks a bar type.
		/// </summary>
		public Window1()
		{
			// Must run first, since barChart1, cbBarType and checkBoxHorizontal are null until it
			// does.
			InitializeComponent();
      		
			//Create new SalesList, as we need it as a source for the chart
			sales = new SalesList();
			//As the collection is derived from ObservableCollection - it implements INotifyPropertyChanged, hence chart is
			//automatically updated, when the element are changed
			barChart1.DataSource = sales;
			//We will use list of doubles as the positions of the bars
			data = new List<double>() { 1, 2, 3, 4, 5, 6 };

			//Configure the controls 
			InitializeControls();
			//Setup chart axes
			setVertAxesSettings();
		}
		#endregion

		
		#region UI elements initialization
		/// <summary>
		/// Item order is the SelectedIndex order that setHorSettings and setVertSettings switch on;
		/// reordering remaps the bar types.
		/// </summary>
		private void InitializeControls()
		{
			//Add elements to ComboBox, which represents how the bars will be drawen.
			cbBarType.Items.Add("Single Series");
			cbBarType.Items.Add("Multiple Series");
			cbBarType.Items.Add("Overlay");
			cbBarType.Items.Add("Stacked");
		}
		#endregion


		#region Add Series Methods
		/// <summary>
		/// Vertical layout: positions on X, Profit values on Y. Clearing first leaves exactly one
		/// series.
		/// </summary>
		private void addSingleVertSeries(BarType barType)
		{
			//Clear all series
			barChart1.Series.Clear();
			
			BarSeries b = new BarSeries();
			b.BarType = barType;
			//XData is set, as we need only one data, which is vertical
			b.XData = data;
			//We should induicate which property of the object we will use
			//to draw the chart, in this case - Profit.
			//Lable - is the label of the series, showed in the legend
			//Fill - specify the colour of the series, collection indicates the series may
			//have multiple Fills defined.
			b.Title = "Profit";
			b.YDataPath = "Profit";
			b.Fills.Add(Brushes.Tomato);

			barChart1.Series.Add(b);
			
		}

		/// <summary>
		/// Horizontal layout swaps the roles: positions go to YData and values come from XDataPath.
		/// </summary>
		private void addSingleHorSeries(BarType barType)
		{
			barChart1.Series.Clear();

			BarSeries b = new BarSeries();
			b.BarType = barType;
			//YData is set, as we need only one data, which is horizontal
			b.YData = data;
			b.Title = "Profit";
			b.XDataPath = "Profit";
			b.Fills.Add(Brushes.Tomato);

			barChart1.Series.Add(b);
		}

		/// <summary>
		/// Three series at the same positions; the bar type decides whether they are grouped,
		/// overlaid or stacked.
		/// </summary>
		private void addMultipleVertSeries(BarType barType)
		{
			barChart1.Series.Clear();

			BarSeries profitSeries = new BarSeries();
			profitSeries.BarType = barType;
			profitSeries.XData = data;
			profitSeries.Title = "Profit";
			profitSeries.YDataPath = "Profit";
			profitSeries.Fills.Add(Brushes.Tomato);
			
			BarSeries turnoverSeries = new BarSeries();
			//Note, that each series has unique XData for multiple series, for example we can
			//use different XData for each series, if we want the bars from different series be, for example
			//for consequent months
			turnoverSeries.XData = data;
			turnoverSeries.BarType = barType;
			turnoverSeries.Title = "Turnover";
			turnoverSeries.YDataPath = "Turnover";
			turnoverSeries.Fills.Add(Brushes.Yellow);


			BarSeries marginSeries = new BarSeries();
			marginSeries.BarType = barType;
			
			marginSeries.XData = data;
			marginSeries.Title = "Margin";
			marginSeries.YDataPath = "Margin";
			marginSeries.Fills.Add(Brushes.Green);

			barChart1.Series.Add(profitSeries);
			barChart1.Series.Add(turnoverSeries);
			barChart1.Series.Add(marginSeries);
		}

		private void addMultipleHorSeries(BarType barType)
		{
			barChart1.Series.Clear();

			BarSeries profitSeries = new BarSeries();
			profitSeries.BarType = barType;
			profitSeries.YData = data;
			profitSeries.Title = "Profit";
			profitSeries.XDataPath = "Profit";
			profitSeries.Fills.Add(Brushes.Tomato);
			
			BarSeries turnoverSeries = new BarSeries();
			turnoverSeries.BarType = barType;
			turnoverSeries.Title = "Turnover";
			turnoverSeries.XDataPath = "Turnover";
			turnoverSeries.YData = data;
			turnoverSeries.Fills.Add(Brushes.Yellow);

			BarSeries marginSeries = new BarSeries();
			marginSeries.BarType = barType;
			marginSeries.Title = "Margin";
			marginSeries.YData = data;
			marginSeries.XDataPath = "Margin";
			marginSeries.Fills.Add(Brushes.Green);

			barChart1.Series.Add(profitSeries);
			barChart1.Series.Add(turnoverSeries);
			barChart1.Series.Add(marginSeries);
		}
		#endregion

		
		#region Axes set up
		/// <summary>
		/// Axes for horizontal bars: values on X in steps of 50, months on Y. Interval 1 matches
		/// the spacing of data, so each position gets one Month label. With Turnover up to 442.66
		/// that is about nine value steps.
		/// </summary>
		private void setHorAxesSettings()
		{
			barChart1.XAxisSettings.Interval = 50.0;
			barChart1.XAxisSettings.Title = "Sales";
			barChart1.XAxisSettings.LabelType = LabelType.Numeric;

			barChart1.YAxisSettings.LabelType = LabelType.Custom;
			barChart1.YAxisSettings.Interval = 1;
			barChart1.YAxisSettings.Title = "Month";
			barChart1.YLabelPath = "Month";
		}

		private void setVertAxesSettings()
		{
			barChart1.YAxisSettings.Interval = 50.0;
			barChart1.YAxisSettings.Title = "Sales";
			barChart1.YAxisSettings.LabelType = LabelType.Numeric;

			barChart1.XAxisSettings.LabelType = LabelType.Custom;
			barChart1.XAxisSettings.Interval = 1;
			barChart1.XAxisSettings.Title = "Month";
			barChart1.XLabelPath = "Month";
		}
		#endregion

		
		#region Add series based on the current settings
		/// <summary>
		/// Index 0 to 3 follows the combo items. Horizontal bars use BarChart and the Horizontal
		/// bar types, vertical ones Histogram. At index -1 no case runs, so neither series nor axes
		/// change.
		/// </summary>
		private void setHorSettings()
		{
			switch (cbBarType.SelectedIndex)
			{
				case 0:
					addSingleHorSeries(BarType.BarChart);
					setHorAxesSettings();
					break;
				case 1:
					addMultipleHorSeries(BarType.BarChart);
					setHorAxesSettings();
					break;
				case 2:
					addMultipleHorSeries(BarType.HorizontalOverlay);
					setHorAxesSettings();
					break;
				case 3:
					addMultipleHorSeries(BarType.HorizontalStacked);
					setHorAxesSettings();
					break;
			}

			barChart1.UpdateChart();
		}

		private void setVertSettings()
		{
			switch (cbBarType.SelectedIndex)
			{
				case 0:
					addSingleVertSeries(BarType.Histogram);
					setVertAxesSettings();
					break;
				case 1:
					addMultipleVertSeries(BarType.Histogram);
					setVertAxesSettings();
					break;
				case 2:
					addMultipleVertSeries(BarType.Overlay);
					setVertAxesSettings();
					break;
				case 3:
					addMultipleVertSeries(BarType.Stacked);
					setVertAxesSettings();
					break;
			}

			barChart1.UpdateChart();
		}
		#endregion

		#region UI Elements Event Handlers

		/// <summary>
		/// Keeps the current orientation; IsChecked is a nullable bool, so only true selects
		/// horizontal.
		/// </summary>
		private void cbBarType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (checkBoxHorizontal.IsChecked == true)
				setHorSettings();
			else
				setVertSettings();
		}

		private void checkBoxHorizontal_Checked(object sender, RoutedEventArgs e)
		{
			setHorSettings();
		}

		private void checkBoxHorizontal_Unchecked(object sender, RoutedEventArgs e)
		{
			setVertSettings();
		}
		#endregion
		
	}
}
