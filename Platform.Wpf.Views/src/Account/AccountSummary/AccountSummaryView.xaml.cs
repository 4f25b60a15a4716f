/*
 * Shows the account summary for equity account records, with one instance created per MEF import
 * and its view model injected. The constructor sets the view model as DataContext, registers with
 * the localization manager, and listens on the ReactiveUI message bus for the LayoutPanel that
 * hosts this control. Once that panel is found, its caption is set from localized resources, and
 * Localize sets it again later. The first IsEnabled change tears down both the subscription and
 * the localization registration.
 */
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
using DradaLix.Platform.Equity.Models.AccountInformation;
using Platform.Localization.Properties;

namespace Platform.Wpf.Views.Account.AccountSummary
{
    [Export(typeof (IViewFor<AccountSummaryViewModel<EquityAccountInfoRecordModel>>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AccountSummaryView : UserControl, IViewFor<AccountSummaryViewModel<EquityAccountInfoRecordModel>>, ILocalizable
    {
        [ImportingConstructor]
        public AccountSummaryView(AccountSummaryViewModel<EquityAccountInfoRecordModel> viewModel)
        {
            InitializeComponent();

            // Registering before the host panel is known does no harm, because UpdateTitle returns
            // early while LayoutPanel is null.
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            DataContext = ViewModel;
            
            IsEnabledChanged += OnIsEnabledChanged;

            // Every LayoutPanel published on the bus reaches this handler, but only one whose
            // Content is this instance is kept. A later matching message replaces it and sets the
            // caption again.
            LayoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel == null) return;

                    if (!Equals(panel.Content, this)) return;

                    LayoutPanel = panel;

                    UpdateTitle();
                });
        }

        public AccountSummaryViewModel<EquityAccountInfoRecordModel> ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of any other type throws InvalidCastException, and null is stored as null.
            set => ViewModel = (AccountSummaryViewModel<EquityAccountInfoRecordModel>)value;
        }
        
        /// <summary>
        /// Runs at most once because the handler detaches itself. The first change in either
        /// direction, to false or to true, permanently stops caption updates from the bus and from
        /// localization.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LayoutPanelSubscription?.Dispose();

            LocalizationManager.Instance.Remove(this);

            IsEnabledChanged -= OnIsEnabledChanged;
        }

        private void BalanceGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            BalanceExpander.IsExpanded = !BalanceExpander.IsExpanded;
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

        public void Localize()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null) return;

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.AccountSummary;
        }

        private IDisposable LayoutPanelSubscription { get; }

        private LayoutPanel LayoutPanel { get; set; }
    }
}
