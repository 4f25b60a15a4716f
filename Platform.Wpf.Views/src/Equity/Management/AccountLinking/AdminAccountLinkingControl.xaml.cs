/*
 * Hosts the admin account-linking view model in a WPF user control, and MEF creates a new one for
 * each import. The constructor sets the injected view model as both ViewModel and DataContext,
 * then asks it to set up its selected user.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using ReactiveUI;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Equity;

namespace Platform.Wpf.Views.Equity.Management.AccountLinking
{
    [Export(typeof(IViewFor<IAdminAccountLinkingViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AdminAccountLinkingControl : UserControl, IViewFor<IAdminAccountLinkingViewModel>, IActivatableView
    {
        public IAdminAccountLinkingViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IAdminAccountLinkingViewModel)value;
        }

        [ImportingConstructor]
        public AdminAccountLinkingControl(IAdminAccountLinkingViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = ViewModel;

            // This runs after DataContext is assigned, so the bindings already point at the view
            // model when it fills in the user.
            ViewModel.SetupSelectedUser();
        }
    }
}
