/*
 * Binds the injected admin account-linking view model as this control's DataContext and asks it to
 * set up the selected user when the control is built. Because of the NonShared creation policy,
 * each import gets a new control, so SetupSelectedUser runs once for each instance.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoManagement.AccountLinking
{
    /// <summary>
    /// Interaction logic for CryptoAdminAccountLinkingControl.xaml
    /// </summary>
    [Export(typeof(IViewFor<ICryptoAdminAccountLinkingViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoAdminAccountLinkingControl : UserControl, IViewFor<ICryptoAdminAccountLinkingViewModel>
    {
        #region Properties

        public ICryptoAdminAccountLinkingViewModel ViewModel { get; set; }

        #endregion

        #region Constructors
        object? IViewFor.ViewModel
        {
            get => ViewModel;
            // Assigning a view model of any other type throws InvalidCastException.
            set => ViewModel = (ICryptoAdminAccountLinkingViewModel)value;
        }

        [ImportingConstructor]
        public CryptoAdminAccountLinkingControl(ICryptoAdminAccountLinkingViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = ViewModel;

            // Called only after DataContext is assigned, as the last step of construction.
            ViewModel.SetupSelectedUser();
        }

        #endregion
    }
}
