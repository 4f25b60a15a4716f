/*
 * Shows an account's risk details and lets the user replace its list of available routes through a
 * separate route editor view. The constructor connects the two pieces. The editor view model's
 * OnApply event feeds new routes back into the selected account. The ShowEditAvailableRoutes
 * action opens the editor and is fired by the edit button. Dispose removes the OnApply handler and
 * disposes the editor view; the admin panel view calls it when it tears itself down.
 */
using Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DynamicData;

namespace Platform.Wpf.Views.Crypto.CryptoManagement.AdminPanel;

[Export(typeof(IViewFor<ICryptoAdminPanelRiskInfoViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CryptoAdminPanelRiskInfoControl : IViewFor<ICryptoAdminPanelRiskInfoViewModel>
{
    #region Public properties

    public ICryptoAdminPanelRiskInfoViewModel ViewModel { get; set; }

    #endregion
    #region Private members

    private IViewFor<IEditCryptoRoutesViewModel> EditRoutesView { get; }

    #endregion
    #region IViewFor implementation

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (ICryptoAdminPanelRiskInfoViewModel)value;
    }

    #endregion
    #region Actions

    /// <summary>
    /// The edit button runs this action. The constructor adds ShowEditRoutesView to it, and outside
    /// code may add more handlers with +=.
    /// </summary>
    public Action ShowEditAvailableRoutes { get; set; }

    #endregion
    #region Construction

    [ImportingConstructor]
    public CryptoAdminPanelRiskInfoControl(ICryptoAdminPanelRiskInfoViewModel viewModel, 
        IViewFor<IEditCryptoRoutesViewModel> editRoutesView)
    {
        InitializeComponent();

        ViewModel = viewModel;
        DataContext = ViewModel;

        EditRoutesView = editRoutesView;
        // Dispose removes this handler; otherwise the editor's view model keeps holding a
        // reference to this control.
        EditRoutesView.ViewModel.OnApply += EditRoutesViewOnApply;
        ShowEditAvailableRoutes += ShowEditRoutesView;
    }

    #endregion

    public void Dispose()
    {
        EditRoutesView.ViewModel.OnApply -= EditRoutesViewOnApply;
        ((EditCryptoRoutesListView)EditRoutesView).Dispose();
    }

    #region Private methods

    #region EditCryptoRoutes

    /// <summary>
    /// Ignored when no account is selected.
    /// </summary>
    private void ShowEditRoutesView()
    {
        // With no account selected there are no routes to edit, so the editor is not opened.
        if (ViewModel.AccountInfo == null)
        {
            return;
        }

        ((EditCryptoRoutesListView)EditRoutesView)
            .Show(ViewModel.AccountInfo.RiskInfo.AvailableRoutes);
    }

    /// <summary>
    /// Handles the editor's OnApply and replaces the selected account's routes with the applied
    /// list; it does nothing when no account is selected.
    /// </summary>
    private void EditRoutesViewOnApply(object sender, List<string> newRoutes)
    {
        if (ViewModel.AccountInfo == null)
        {
            return;
        }

        // The collection is cleared and refilled in place rather than replaced, so anything bound
        // to it sees the change. Example: routes [A, B] with an applied list of [C] become [C],
        // and an empty applied list leaves no routes.
        ViewModel.AccountInfo.RiskInfo.AvailableRoutes.Clear();
        ViewModel.AccountInfo.RiskInfo.AvailableRoutes.AddRange(newRoutes);
    }

    #endregion

    private void OnEditRoutesButtonClick(object sender, RoutedEventArgs e) => ShowEditAvailableRoutes?.Invoke();

    private void OnAccountInfoButtonClick(object sender, RoutedEventArgs e)
    {
        // Each click flips the expander between open and closed.
        AccountInfoExpander.IsExpanded = !AccountInfoExpander.IsExpanded;
    }

    private void OnRiskInfoButtonClick(object sender, RoutedEventArgs e)
    {
        RiskInfoExpander.IsExpanded = !RiskInfoExpander.IsExpanded;
    }

    #endregion
}
