/*
 * WPF user control code-behind whose only logic loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Platform.Wpf.Views.Equity.Execution.LocateOrders
{
    public partial class LocateRequestControl : UserControl
    {
        public LocateRequestControl()
        {
            InitializeComponent();
        }
    }
}
