/*
 * Code-behind for the equity risk info view. It binds the injected EquityRiskInfoViewModel as
 * DataContext and registers for localization. It also listens on the ReactiveUI message bus for
 * the LayoutPanel whose Content is this view, stores that panel and sets its caption from the
 * RiskInfo resource; Localize repeats this once a panel is known. The first IsEnabled change
 * disposes the bus subscription, leaves the localization manager and unhooks itself. Three click
 * handlers flip the IsExpanded state of the auto-close, max-restriction and additional-market
 * expanders.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.AccountInfo.RiskInfo;
using ReactiveUI;

namespace Platform.Wpf.Views.Account.RiskInfo
{
    [Export(typeof(IViewFor<EquityRiskInfoViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class RiskInfo : IViewFor<EquityRiskInfoViewModel>, IActivatableView, ILocalizable
    {
        public EquityRiskInfoViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (EquityRiskInfoViewModel)value;
        }

        private IDisposable LayoutPanelSubscription { get; }
        /// <summary>
        /// Stays null until the bus delivers the hosting panel, so Localize does nothing before
        /// then.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; } = default;

        [ImportingConstructor]
        public RiskInfo(EquityRiskInfoViewModel viewModel)
        {
            InitializeComponent();

            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            DataContext = ViewModel;

            IsEnabledChanged += OnIsEnabledChanged;

            LayoutPanelSubscription = MessageBus.Current
                .Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel == null)
                    {
                        return;
                    }
                    // Only the panel hosting this instance is kept; every other LayoutPanel on the
                    // bus is ignored.
                    if (!object.Equals(panel.Content, this))
                    {
                        return;
                    }

                    LayoutPanel = panel;

                    UpdateTitle();

                });
        }

        /// <summary>
        /// Teardown runs once: after disposing the subscription and unregistering from
        /// localization, the handler removes itself from IsEnabledChanged.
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

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.RiskInfo;
        }

        /// <summary>
        /// Each toggle handler inverts its expander's state, so a second click collapses what the
        /// first one expanded.
        /// </summary>
        private void AutoCloseGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            AutoCloseExpander.IsExpanded = !AutoCloseExpander.IsExpanded;
        }

        private void MaxRestrictionsGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            MaxValueExpander.IsExpanded = !MaxValueExpander.IsExpanded;
        }

        private void AdditionalMarketGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            AdditionalMarketExpander.IsExpanded = !AdditionalMarketExpander.IsExpanded;
        }
    }
}
