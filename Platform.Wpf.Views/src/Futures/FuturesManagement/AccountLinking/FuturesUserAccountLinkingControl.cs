/*
 * Supplies the WPF view for the futures user account-linking view model. Each MEF import gets a
 * new control. Its constructor loads the XAML, binds the injected view model as data context and
 * then has it set up the selected user.
 */
using System.ComponentModel.Composition;
using Platform.ViewModels.ViewModels.Management.AccountLinking;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Futures;
using ReactiveUI;

namespace Platform.Wpf.Views.Futures.FuturesManagement.AccountLinking
{
  [Export(typeof(IViewFor<IFuturesUserAccountLinkingViewModel>))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public partial class FuturesUserAccountLinkingControl : IViewFor<IFuturesUserAccountLinkingViewModel>
  {
    #region Properties

    public IFuturesUserAccountLinkingViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
      get { return ViewModel; }
      // The untyped ReactiveUI setter accepts null but throws InvalidCastException for any other
      // type.
      set { ViewModel = (IFuturesUserAccountLinkingViewModel)value; }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Selects the user right after binding; the view model must also implement
    /// IAccountLinkingViewModelWindowsBase or the cast throws.
    /// </summary>
    [ImportingConstructor]
    public FuturesUserAccountLinkingControl(IFuturesUserAccountLinkingViewModel viewModel)
    {
      InitializeComponent();

      ViewModel = viewModel;
      // XAML bindings resolve against this view model from here on.
      DataContext = ViewModel;

      ViewModel.SetupSelectedUser();
    }

    #endregion
  }
}
