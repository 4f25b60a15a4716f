/*
 * Supplies the WPF view for the futures admin account-linking view model. MEF builds a new
 * instance for each import and injects the view model, which becomes the data context before it is
 * asked to set up the selected user.
 */
using System.ComponentModel.Composition;
using Platform.ViewModels.ViewModels.Management.AccountLinking;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Futures;
using ReactiveUI;

namespace Platform.Wpf.Views.Futures.FuturesManagement.AccountLinking
{
  [Export(typeof(IViewFor<IFuturesAdminAccountLinkingViewModel>))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public partial class FuturesAdminAccountLinkingControl : IViewFor<IFuturesAdminAccountLinkingViewModel>
  {
    #region Properties

    public IFuturesAdminAccountLinkingViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
      get { return ViewModel; }
      // A value that is not an IFuturesAdminAccountLinkingViewModel throws InvalidCastException
      // here; null is stored as null.
      set { ViewModel = (IFuturesAdminAccountLinkingViewModel)value; }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Selects the user right after the view model is bound; the cast requires the view model to
    /// also implement IAccountLinkingViewModelWindowsBase.
    /// </summary>
    [ImportingConstructor]
    public FuturesAdminAccountLinkingControl(IFuturesAdminAccountLinkingViewModel viewModel)
    {
      InitializeComponent();

      ViewModel = viewModel;
      DataContext = ViewModel;

      // Called only after DataContext is assigned, so bindings already target this view model.
      ViewModel.SetupSelectedUser();
    }

    #endregion
  }
}
