/*
 * An observable collection of MonthlySales preloaded with six months of sample figures, so a chart
 * bound to it can plot them and is notified of later additions or removals.
 */
using System.Collections.ObjectModel;

namespace Sales
{
    public class SalesList : ObservableCollection<MonthlySales>
    {
        public SalesList()
        {
            Add(new MonthlySales("Jan", 145.62, 212.88, 27.66));
            Add(new MonthlySales("Feb", 105.88, 242.08, 18.04));
            Add(new MonthlySales("March", 313.45, 442.66, 32.12));
            Add(new MonthlySales("April", 298.28, 367.52, 25.43));
            Add(new MonthlySales("May", 303.15, 402.12, 23.19));
            Add(new MonthlySales("June", 219.14, 338.04, 19.44));
        }
    }
}
