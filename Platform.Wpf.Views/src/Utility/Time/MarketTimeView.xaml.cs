/*
 * Shows market time content inside a docking panel and keeps the panel's caption localized. The
 * constructor registers with LocalizationManager and listens on the ReactiveUI message bus for
 * LayoutPanel messages. When a panel whose Content is this view arrives, it is stored and its
 * caption is set. Localize, called through ILocalizable, reapplies the caption, and the first
 * IsEnabled change unregisters the view from localization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing.Text;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Gauges;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.Utility.Time;
using ReactiveUI;

namespace Platform.Wpf.Views.Utility.Time
{
    [Export(typeof(IViewFor<ITimeViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MarketTimeView : IViewFor<ITimeViewModel>, ILocalizable
    {
        [ImportingConstructor]
        public MarketTimeView(ITimeViewModel viewModel)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;

            DataContext = ViewModel;

            IsEnabledChanged += OnIsEnabledChanged;

            // Every view instance receives every published LayoutPanel, so the null and Content
            // checks pick out only the panel that hosts this view.
            LayoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null)
                {
                    return; 
                }
                
                if (!Equals(panel.Content, this))
                {
                    return;
                }

                LayoutPanel = panel;

                UpdateTitle();
            });
        }

        private IDisposable LayoutPanelSubscription { get; }

        private LayoutPanel LayoutPanel { get; set; }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (ITimeViewModel) value; }
        }

        public ITimeViewModel ViewModel { get; set; }

        public void Localize()
        {
            UpdateTitle();
        }

        /// <summary>
        /// Has no effect until a hosting panel has been received, so a Localize call before that
        /// changes nothing.
        /// </summary>
        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.Time;
        }

        /// <summary>
        /// Runs on the first IsEnabled change in either direction, and removing the handler makes
        /// it run only once.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);

            IsEnabledChanged -= OnIsEnabledChanged;
        }
    }
}
