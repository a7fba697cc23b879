using System.Windows;

namespace PieChart
{
    public partial class App : Application
    {
    }
}
