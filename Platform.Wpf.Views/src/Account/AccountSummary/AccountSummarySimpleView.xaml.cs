/*
 * Hosts the simple account summary view. The constructor binds the injected view model as
 * DataContext, registers with LocalizationManager, and listens on the ReactiveUI message bus for
 * LayoutPanel messages. It keeps the panel whose Content is this view and sets that panel's
 * caption from the localized resource, both when the panel arrives and whenever Localize runs. The
 * first IsEnabled change tears this wiring down.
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
using Platform.ViewModels.ViewModels.AccountInfo.AccountSummary.Simple;
using ReactiveUI;

namespace Platform.Wpf.Views.Account.AccountSummary
{
    [Export(typeof(IViewFor<IAccountSummarySimpleViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AccountSummarySimpleView : IViewFor<IAccountSummarySimpleViewModel>, IActivatableView, ILocalizable
    {
        public IAccountSummarySimpleViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IAccountSummarySimpleViewModel)value;
        }

        /// <summary>
        /// Kept only so OnIsEnabledChanged can dispose it and stop receiving panels from the bus.
        /// </summary>
        private IDisposable LayoutPanelSubscription { get; }
        /// <summary>
        /// Null until the hosting panel arrives on the bus; UpdateTitle returns early while it is
        /// null.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; } = default;

        [ImportingConstructor]
        public AccountSummarySimpleView(IAccountSummarySimpleViewModel viewModel)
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
                    // The bus delivers every LayoutPanel that is sent, so this check keeps only
                    // the one whose Content is this instance.
                    if (!object.Equals(panel.Content, this))
                    {
                        return;
                    }

                    LayoutPanel = panel;

                    UpdateTitle();

                });
        }

        /// <summary>
        /// Runs on the first IsEnabled change, in either direction. Because the handler detaches
        /// itself at the end, the teardown happens once.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            LayoutPanelSubscription?.Dispose();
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

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.AccountSummarySimple;
        }
    }
}
