using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.ViewModels.ViewModels.AccountInfo.AccountSummary.Extended;
using ReactiveUI;
using DradaLix.Platform.Crypto.Models.AccountInformation;
using Platform.Localization.Properties;

namespace Platform.Wpf.Views.Account.CryptoAccountSummary
{
    [Export(typeof (IViewFor<AccountSummaryViewModel<CryptoAccountInfoRecordModel>>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoAccountSummaryView : UserControl, IViewFor<AccountSummaryViewModel<CryptoAccountInfoRecordModel>>, ILocalizable
    {
        [ImportingConstructor]
        public CryptoAccountSummaryView(AccountSummaryViewModel<CryptoAccountInfoRecordModel> viewModel)
        {
            InitializeComponent();

            // Registration happens before the host panel is known, which is fine because
            // UpdateTitle does nothing while LayoutPanel is null.
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            DataContext = ViewModel;
            
            IsEnabledChanged += OnIsEnabledChanged;

            LayoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel == null) return;

                    // Object.Equals first compares references, so a panel hosting any other view
                    // is ignored. A later matching panel replaces the stored one.
                    if (!Equals(panel.Content, this)) return;

                    LayoutPanel = panel;

                    UpdateTitle();
                });
        }

        public AccountSummaryViewModel<CryptoAccountInfoRecordModel> ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of any other type throws InvalidCastException, and null is stored as null.
            set => ViewModel = (AccountSummaryViewModel<CryptoAccountInfoRecordModel>)value;
        }
        
        /// <summary>
        /// The handler unsubscribes itself, so only the first IsEnabled change, whether to false or
        /// to true, runs this cleanup. After it, the caption no longer follows bus messages or
        /// localization.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LayoutPanelSubscription?.Dispose();

            LocalizationManager.Instance.Remove(this);

            IsEnabledChanged -= OnIsEnabledChanged;
        }

        public void Localize()
        {
            UpdateTitle();
        }

        private void AccountInfoGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            AccountInfoExpander.IsExpanded = !AccountInfoExpander.IsExpanded;
        }

        private void BuyingPowerGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            BpExpander.IsExpanded = !BpExpander.IsExpanded;
        }

        private void PnlGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            PNLExpander.IsExpanded = !PNLExpander.IsExpanded;
        }

        private void BalanceGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            BalanceExpander.IsExpanded = !BalanceExpander.IsExpanded;
        }
              
        /// <summary>
        /// Unlike the other section handlers, this one toggles the fees rate package expander. Each
        /// click flips its current state.
        /// </summary>
        private void FeesRatePackageButton_Click(object sender, RoutedEventArgs e)
        {
            FeesRatePackageExpander.IsExpanded = !FeesRatePackageExpander.IsExpanded;
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null) return;

            // Assigning the caption directly means a language change only shows up when Localize
            // calls back into this method.
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoAccountSummary;
        }

        private IDisposable LayoutPanelSubscription { get; }

        private LayoutPanel LayoutPanel { get; set; }
    }
}
