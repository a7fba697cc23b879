/*
 * Drives which pie pieces are pulled out, from a list of trackers. Each PieceOutTracker holds a
 * label string, an IsOut flag, a chart and a piece position. Setting IsOut writes a detach value
 * into the first series' DetachedPiecesList at that position and then redraws the chart.
 * PieceOutTrackerList builds six trackers for positions 0 through 5, so the series'
 * DetachedPiecesList must already hold at least six entries before any IsOut is set.
 */
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;
using MindFusion.Charting.Wpf;


namespace PieChart
{
    // PieceOutTracker class
    public class PieceOutTracker : INotifyPropertyChanged
    {

        string pieceIndex;
        bool isOut;
        MindFusion.Charting.Wpf.PieChart pChart;
        int index;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// With no chart and an index of -1, changing IsOut only raises PropertyChanged and never
        /// touches a series.
        /// </summary>
        public PieceOutTracker()
        {
            pieceIndex = "0";
            isOut = false;
            pChart = null;
            index = -1;
        }

        // custom constructor
        public PieceOutTracker(string pieceIndex, bool isOut, MindFusion.Charting.Wpf.PieChart pChart, int index)
        {
            this.pieceIndex = pieceIndex;
            this.isOut = isOut;
            this.pChart = pChart;
            this.index = index;
        }

        public override string ToString()
        {
            return pieceIndex.ToString();
        }

        // Property: PieceIndex
        public string PieceIndex
        {
            get { return pieceIndex; }
            set
            {
                pieceIndex = value;
                OnPropertyChanged("PieceIndex");
            }
        }

        // Property: IsOut
        public bool IsOut
        {
            get { return isOut; }
            set
            {
                isOut = value;
                OnPropertyChanged("IsOut");

                // A tracker built without a chart skips the write. Otherwise the entry at index
                // becomes 20 when out and 0 when in; for example, setting index 2 to true writes
                // DetachedPiecesList[2] = 20, and UpdateChart then redraws.
                if (pChart != null)
                {
                    PieSeries ps = pChart.Series[0] as PieSeries;
                    if (isOut)
                    {
                        ps.DetachedPiecesList[index] = 20d;
                    }
                    else
                    {
                        ps.DetachedPiecesList[index] = 0d;
                    }
                    pChart.UpdateChart();
                }
            }
        }

        protected void OnPropertyChanged(string info)
        {
            // Copying the handler to a local before the null check means a subscriber that
            // detaches between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }


    // PieceOutTrackerList class
    public class PieceOutTrackerList : ObservableCollection<PieceOutTracker>
    {

        /// <summary>
        /// Each tracker's PieceIndex text matches its index, and all start not out, which agrees
        /// with the all-zero six-entry detach array that the window creates.
        /// </summary>
        public PieceOutTrackerList(MindFusion.Charting.Wpf.PieChart pChart)
        {
            Add(new PieceOutTracker("0", false, pChart, 0));
            Add(new PieceOutTracker("1", false, pChart, 1));
            Add(new PieceOutTracker("2", false, pChart, 2));
            Add(new PieceOutTracker("3", false, pChart, 3));
            Add(new PieceOutTracker("4", false, pChart, 4));
            Add(new PieceOutTracker("5", false, pChart, 5));
        }

    }
}
