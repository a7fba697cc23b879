/*
 * Holds one month's sales figures as a bindable object, plus a fixed six-month collection of them.
 * Each property setter stores its value and then raises PropertyChanged with that property's name,
 * so bound views can re-read it. SalesList, as an ObservableCollection, separately reports items
 * being added or removed. The SalesList constructor fills the collection with sample data.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace BarChart
{
    public class MonthlySales : INotifyPropertyChanged
    {
        #region Ctors

        /// <summary>
        /// Gives fixed sample values when no arguments are passed.
        /// </summary>
        public MonthlySales()
        {
            month = "January";
            profit = 10;
            turnover = 30;
            margin = 10;
        }

        /// <summary>
        /// Assigns the fields directly, so no PropertyChanged is raised during construction.
        /// </summary>
        public MonthlySales(string month, double profit, double turnover, double margin)
        {
            this.month = month;
            this.profit = profit;
            this.turnover = turnover;
            this.margin = margin;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the month name; throws NullReferenceException if month was set to null.
        /// </summary>
        public override string ToString()
        {
            return month.ToString();
        }

        #endregion

        #region Public Properties

        public string Month
        {
            get { return month; }
            set
            {
                month = value;
                // The string must match the property name exactly, or listeners will not know
                // which value changed.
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

        #endregion

        #region PropertyChanged Event

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String info)
        {
            // Null when no handler is attached; the check avoids invoking an empty delegate.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region Fields

        private String month;
        private double profit;
        private double turnover;
        private double margin;
        #endregion
    }

    public class SalesList : ObservableCollection<MonthlySales>
    {
        #region Constructors
        public SalesList()
        {
            // Adds six entries in calendar order, and each Add raises CollectionChanged.
            this.Add(new MonthlySales("Jan", 145.62, 212.88, 27.66));
            this.Add(new MonthlySales("Feb", 105.88, 242.08, 18.04));
            this.Add(new MonthlySales("March", 313.45, 442.66, 32.12));
            this.Add(new MonthlySales("April", 298.28, 367.52, 25.43));
            this.Add(new MonthlySales("May", 303.15, 402.12, 23.19));
            this.Add(new MonthlySales("June", 219.14, 338.04, 19.44));
        }
        #endregion
    }
}
