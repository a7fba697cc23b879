/*
 * Holds one month's sales figures (month label, profit, turnover and margin) and raises
 * PropertyChanged with the property's name each time a setter runs, so views bound to an instance
 * can refresh. Setters raise the event even when the new value equals the old one. ToString
 * returns the month label.
 */
using System.ComponentModel;

namespace Sales
{
    public class MonthlySales : INotifyPropertyChanged
    {
        string month;
        double profit;
        double turnover;
        double margin;


        public event PropertyChangedEventHandler PropertyChanged;

        public MonthlySales()
        {
            month = "January";
            profit = 10;
            turnover = 30;
            margin = 10;
        }

        /// <summary>
        /// Writes the fields directly, so no PropertyChanged event is raised while constructing.
        /// </summary>
        public MonthlySales(string month, double profit, double turnover, double margin)
        {
            this.month = month;
            this.profit = profit;
            this.turnover = turnover;
            this.margin = margin;
        }

        public override string ToString()
        {
            // Throws NullReferenceException when the month field is null.
            return month.ToString();
        }

        public string Month
        {
            get { return month; }
            set
            {
                month = value;
                OnPropertyChanged("Month");
            }
        }

        public double Profit
        {
            get { return profit; }
            set
            {
                profit = value;
                OnPropertyChanged("Profit");
            }
        }

        public double Turnover
        {
            get { return turnover; }
            set
            {
                turnover = value;
                OnPropertyChanged("Turnover");
            }
        }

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
            // Copying the delegate to a local means a handler removed by another thread between
            // the null check and the call cannot cause a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
