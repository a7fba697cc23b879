/*
 * Supplies sample monthly sales figures for the pie chart. MonthlySales holds a month name and
 * three numbers, and it raises PropertyChanged whenever any of its four properties is set.
 * SalesList fills an observable collection with six months in order. The window uses this
 * collection as the chart's data source, taking Month for the outer labels and Profit for the
 * piece values.
 */
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;


namespace PieChart
{
    // MonthlySales class
    public class MonthlySales : INotifyPropertyChanged
    {

        string month;
        double profit;
        double turnover;
        double margin;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        // default constructor
        public MonthlySales()
        {
            month = "January";
            profit = 10;
            turnover = 30;
            margin = 10;
        }

        // custom constructor
        public MonthlySales(string month, double profit, double turnover, double margin)
        {
            this.month = month;
            this.profit = profit;
            this.turnover = turnover;
            this.margin = margin;
        }

        public override string ToString()
        {
            return month.ToString();
        }

        // Property: Month
        public string Month
        {
            get { return month; }
            set
            {
                // Every setter raises the event even when the new value equals the old one.
                month = value;
                OnPropertyChanged("Month");
            }
        }
        // Property: Profit
        public double Profit
        {
            get { return profit; }
            set
            {
                profit = value;
                OnPropertyChanged("Profit");
            }
        }
        // Property: Turnover
        public double Turnover
        {
            get { return turnover; }
            set
            {
                turnover = value;
                OnPropertyChanged("Turnover");
            }
        }
        // Property: Margin
        public double Margin
        {
            get { return margin; }
            set
            {
                margin = value;
                OnPropertyChanged("Margin");
            }
        }

        protected void OnPropertyChanged(string info)
        {
            // Reading the event into a local first keeps a handler that is detached meanwhile from
            // turning the delegate null between the test and the invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }


    // SalesList class
    public class SalesList : ObservableCollection<MonthlySales>
    {

        public SalesList()
        {
            // The six items here match the six tracker indexes, the six-entry detach array and the
            // six fills that the window sets up. Their Add order is the order of the collection.
            Add(new MonthlySales("Jan", 145.62, 212.88, 27.66));
            Add(new MonthlySales("Feb", 105.88, 242.08, 18.04));
            Add(new MonthlySales("March", 313.45, 442.66, 32.12));
            Add(new MonthlySales("April", 298.28, 367.52, 25.43));
            Add(new MonthlySales("May", 303.15, 402.12, 23.19));
            Add(new MonthlySales("June", 219.14, 338.04, 19.44));
        }
    }
}
