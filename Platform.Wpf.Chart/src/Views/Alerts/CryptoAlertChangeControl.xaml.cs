/*
 * Edit panel for the selected crypto alert, working like its equity counterpart with
 * decimal-valued services. The constructor keeps the five editors' binding expressions. Confirm
 * finds the view model through the parent chain up to CryptoAlertManagerView and checks the
 * change. Only when it passes are the bindings pushed to their sources and the view model asked to
 * update the alert.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using DradaLix.Chart.Common.Alerts;
using Platform.ViewModels.Chart.Services;
using Platform.ViewModels.Chart.ViewModels.Alerts;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.Alerts;

/// <summary>
/// Interaction logic for CryptoAlertChangeControl.xaml
/// </summary>
public partial class CryptoAlertChangeControl
{
    private AlertManagerViewModel<CryptoChartAlertService, decimal> viewModel;
    /// <summary>
    /// Collected after InitializeComponent, when the editors and their bindings exist.
    /// </summary>
    private List<BindingExpression> Bindings { get; set; } = new List<BindingExpression>();

    public CryptoAlertChangeControl()
    {
        InitializeComponent();

        Bindings.Add(SharesSpinEdit.GetBindingExpression(DevExpress.Xpf.Editors.SpinEdit.ValueProperty));
        Bindings.Add(AlertTypeComboBox.GetBindingExpression(Selector.SelectedValueProperty));
        Bindings.Add(DestinationComboBox.GetBindingExpression(Selector.SelectedValueProperty));
        Bindings.Add(PriceSpinEdit.GetBindingExpression(DevExpress.Xpf.Editors.SpinEdit.ValueProperty));
        Bindings.Add(PriceShiftSpinEdit.GetBindingExpression(DevExpress.Xpf.Editors.SpinEdit.ValueProperty));
    }

    private void Confirm_Click(object sender, RoutedEventArgs e)
    {
        // Resolved on each click because Parent is only set once the control has been placed in
        // the manager view.
        SetViewModel();

        if (CheckChangingAvailability())
        {
            // Values are written to the source first, so UpdateAlert uses what the editors show.
            foreach (BindingExpression bindingExpression in Bindings)
            {
                bindingExpression.UpdateSource();
            }

            viewModel.UpdateAlert();
        }
    }

    private void SetViewModel()
    {
        // Requires two nested Grids directly under CryptoAlertManagerView; any other layout makes
        // a cast fail.
        viewModel = ((CryptoAlertManagerView)((Grid)((Grid)Parent).Parent).Parent).ViewModel;
    }

    private bool CheckChangingAvailability()
    {
        // Blocks closed alerts, and blocks any type other than Intangible unless the share count
        // is above zero.
        return !viewModel.SelectedAlert.IsClosed &&
               ((AlertType)AlertTypeComboBox.SelectedItem == AlertType.Intangible || SharesSpinEdit.Value > 0);
    }

}
