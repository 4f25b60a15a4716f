/*
 * Code-behind for a hotkey data-entry control that opens a route flyout beside the clicked element
 * and keeps two view-model flags, use set-up size and limit position close, from both being on,
 * acting only when the DataContext is a CustomHotKeysViewModel.
 */
using DevExpress.Xpf.Editors.Flyout;
using DevExpress.Xpf.Grid;
using Platform.Wpf.Shared.HotKeys.ViewModels;
using System.Windows.Controls;

namespace Platform.Wpf.Views.Utility.Hotkeys.Custom
{
    public partial class CustomHotkeyDataEntryView : UserControl
    {
        public CustomHotkeyDataEntryView()
        {
            InitializeComponent();
        }

        private void ManageRoutesClick(object sender, System.Windows.RoutedEventArgs e)
        {
            RouteFlyoutControl.IsOpen = true;
            // The flyout is anchored to whatever raised the click; a sender that isn't a
            // FrameworkElement gives a null target.
            RouteFlyoutControl.PlacementTarget = sender as System.Windows.FrameworkElement;
        }

        private void SetUpSizeClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.DataContext is CustomHotKeysViewModel viewModel)
            {
                // Turning the flag off leaves the other flag unchanged; turning it on clears the
                // other.
                if (viewModel.HotKeyParameters.UseSetUpSize == true)
                {
                    viewModel.HotKeyParameters.LimitPositionClose = !viewModel.HotKeyParameters.UseSetUpSize;
                }
            }
        }

        private void LimitCloseClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.DataContext is CustomHotKeysViewModel viewModel)
            {
                // Mirror of SetUpSizeClick: enabling limit close sets UseSetUpSize to false.
                if (viewModel.HotKeyParameters.LimitPositionClose == true)
                {
                    viewModel.HotKeyParameters.UseSetUpSize = !viewModel.HotKeyParameters.LimitPositionClose;
                }
            }
        }
    }
}
