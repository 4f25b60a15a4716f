/*
 * Code-behind for a user control that only loads its XAML markup when constructed.
 */
using System.Windows.Controls;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.OrderEntry
{
    public partial class FastCryptoReplacePanel : UserControl
    {
        public FastCryptoReplacePanel()
        {
            this.InitializeComponent();
        }
    }
}
