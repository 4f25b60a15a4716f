/*
 * Binds the injected user account-linking view model as this control's DataContext and asks it to
 * set up its selected user. The control is exported as non-shared, so each import gets its own
 * instance and its own setup call.
 */
using Platform.ViewModels.ViewModels.Management.AccountLinking.Equity;
using ReactiveUI;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Platform.Wpf.Views.Equity.Management.AccountLinking
{
    [Export(typeof(IViewFor<IUserAccountLinkingViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserAccountLinkingControl : UserControl, IViewFor<IUserAccountLinkingViewModel>
    {
        #region Properties
        public IUserAccountLinkingViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (IUserAccountLinkingViewModel)value; }
        #endregion Properties
        
        #region Constructor
        [ImportingConstructor]
        public UserAccountLinkingControl(IUserAccountLinkingViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;

            DataContext = ViewModel;

            // Runs after DataContext is assigned, once per constructed control.
            ViewModel.SetupSelectedUser();
        }
        #endregion Constructor
    }
}
