/*
 * Hosts the positions settings view model in a modal settings window, and closes that window when
 * the view model raises OnClosing. The importing constructor stores the view model, makes it the
 * data context and attaches the OnClosing handler. Show then builds a new fixed-size window, puts
 * this control in it and blocks until the window closes. Dispose detaches the handler again.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Execution.Positions;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Views.Equity.Execution.Positions
{
    [Export(typeof(IViewFor<IPositionsSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PositionsSettingsView : UserControl, IViewFor<IPositionsSettingsViewModel>
    {
        #region Properties

        private SettingsWindow SettingsWindow { get; set; }

#region IViewFor

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IPositionsSettingsViewModel) value;
        }

        public IPositionsSettingsViewModel ViewModel { get; set; }

#endregion

#endregion

        #region Constructor

        [ImportingConstructor]
        public PositionsSettingsView(IPositionsSettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
            // This lets the view model close the window from its own logic. The handler stays
            // attached until Dispose removes it.
            ViewModel.OnClosing += OnClosing;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            ViewModel.OnClosing -= OnClosing;
        }

        #endregion

        private void OnClosing()
        {
            SettingsWindow.Close();
        }

        public void Show()
        {
            // Each call builds a new window, so the property refers to the window shown most
            // recently, and that is the one OnClosing closes.
            SettingsWindow = new SettingsWindow
            {
                Width = 450,
                Height = 500,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            SettingsWindow.SetContent(this);
            // ShowDialog is modal, so Show returns only after the window has closed.
            SettingsWindow.ShowDialog();
        }
    }
}
