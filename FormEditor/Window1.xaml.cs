/*
 * Main WPF window; the constructor only loads its XAML-defined content.
 */
using System.Windows;

namespace FormEditor
{
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }
    }
}
