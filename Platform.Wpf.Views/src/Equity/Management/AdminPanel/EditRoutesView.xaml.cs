/*
 * Shows the routes editor in a fixed 300 by 400 modal window. Show hands the route list to the
 * view model, wraps this control in a new CustomWindow and blocks on ShowDialog. The view model's
 * OnClose event closes that window. The localization manager calls Localize, so the caption
 * follows language changes. Dispose undoes both the registration and the subscription.
 */
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using ReactiveUI;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.Localization;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Equity;
using System.Globalization;
using System.Windows;

namespace Platform.Wpf.Views.Equity.Management.AdminPanel
{
    [Export(typeof(IViewFor<IEditRoutesViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class EditRoutesListView : UserControl, IViewFor<IEditRoutesViewModel>, IActivatableView, ILocalizable
    {
        /// <summary>
        /// Stays null until the first Show call, and each later Show replaces it with a fresh
        /// window.
        /// </summary>
        private CustomWindow EditRoutesWindow { get; set; }

        public IEditRoutesViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IEditRoutesViewModel)value;
        }

        [ImportingConstructor]
        public EditRoutesListView(IEditRoutesViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
            LocalizationManager.Instance.Register(this);
            ViewModel.OnClose += Close;
        }

        private void Close() => EditRoutesWindow.Close();

        public void Dispose()
        {
            LocalizationManager.Instance.Remove(this);
            ViewModel.OnClose -= Close;
        }

        public void Show(ObservableCollection<string> routes)
        {
            // The routes reach the view model before the window is built and shown.
            ViewModel.SetRoutesList(routes);

            EditRoutesWindow = new CustomWindow
            {
                AllowsTransparency = false,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                Width = 300,
                Height = 400,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            EditRoutesWindow.SetButtonsVisibility();
            EditRoutesWindow.SetContent(this);
            EditRoutesWindow.SetCaption(Platform.Localization.Properties.Resources.EditRoutes);
            // ShowDialog blocks until the window closes, and its nullable result is discarded.
            _ = EditRoutesWindow.ShowDialog();
        }

        public void Localize()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            // Localize can run before any Show. With no window there is no caption to update, so
            // it returns.
            if (EditRoutesWindow == null)
            {
                return;
            }
            EditRoutesWindow.SetCaption(Platform.Localization.Properties.Resources.EditRoutes);
        }
    }
}
