/*
 * Binds the injected user account-linking view model as this control's DataContext and asks it to
 * set up the selected user when the control is built. Because of the NonShared creation policy,
 * each import gets a new control, so that setup runs once for each instance.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoManagement.AccountLinking
{
    /// <summary>
    /// Interaction logic for CryptoUserAccountLinkingControl.xaml
    /// </summary>
    [Export(typeof(IViewFor<ICryptoUserAccountLinkingViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoUserAccountLinkingControl : UserControl, IViewFor<ICryptoUserAccountLinkingViewModel>
    {
        #region Properties

        public ICryptoUserAccountLinkingViewModel ViewModel { get; set; }

        #endregion

        #region Constructors
        object? IViewFor.ViewModel
        {
            get => ViewModel;
            // Assigning a view model of any other type throws InvalidCastException.
            set => ViewModel = (ICryptoUserAccountLinkingViewModel)value;
        }

        [ImportingConstructor]
        public CryptoUserAccountLinkingControl(ICryptoUserAccountLinkingViewModel viewModel)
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
