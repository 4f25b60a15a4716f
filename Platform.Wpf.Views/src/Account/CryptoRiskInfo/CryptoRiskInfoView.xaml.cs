/*
 * Shows crypto risk information, with one instance created per MEF import and its view model
 * injected. The constructor sets the view model as DataContext, registers for localization, and
 * watches the ReactiveUI message bus for the LayoutPanel that hosts this control, so it can set
 * the panel's caption from the CryptoRiskInfo resource. Expander clicks toggle the auto close and
 * max restriction sections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.AccountInfo.RiskInfo;
using ReactiveUI;

namespace Platform.Wpf.Views.Account.CryptoRiskInfo
{
    [Export(typeof(IViewFor<CryptoRiskInfoViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoRiskInfo : UserControl, IViewFor<CryptoRiskInfoViewModel>, ILocalizable
    {
        [ImportingConstructor]
        public CryptoRiskInfo(CryptoRiskInfoViewModel viewModel)
        {
            InitializeComponent();

            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            DataContext = ViewModel;

            IsEnabledChanged += OnIsEnabledChanged;


            LayoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel == null) return;

                    // Only a panel whose Content is this control is kept, and any other view's
                    // panel is skipped. A repeated match replaces the stored panel.
                    if (!Equals(panel.Content, this)) return;

                    LayoutPanel = panel;

                    UpdateTitle();
                });
        }


        public CryptoRiskInfoViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of any other type throws InvalidCastException.
            set => ViewModel = (CryptoRiskInfoViewModel)value;
        }

        /// <summary>
        /// Detaches itself, so the first IsEnabled change in either direction disposes the bus
        /// subscription and unregisters from localization for good.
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
        private void AutoCloseGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            AutoCloseExpander.IsExpanded = !AutoCloseExpander.IsExpanded;
        }
        private void MaxRestrictionsGroupExpanderOnClick(object sender, RoutedEventArgs e)
        {
            MaxValueExpander.IsExpanded = !MaxValueExpander.IsExpanded;
        }

        private void UpdateTitle()
        {
            // Returns early until a matching panel arrives, so Localize can run safely before
            // then.
            if (LayoutPanel == null) return;

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoRiskInfo;
        }

        private IDisposable LayoutPanelSubscription { get; }

        private LayoutPanel LayoutPanel { get; set; }
    }
}
