/*
 * Code-behind for a user control whose only logic is loading its XAML-defined layout in the
 * constructor.
 */
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;

namespace Platform.Wpf.Views.Equity.Execution.OrderEntry
{
    /// <summary>
    /// FastReplacePanel.xaml 的交互逻辑
    /// </summary>
    public partial class FastReplacePanel : UserControl
    {
        public FastReplacePanel()
        {
            InitializeComponent();
        }

    }
}
