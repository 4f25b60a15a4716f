/*
 * Connects a point-settings editor to an IndicatorPointSettingsViewModel supplied by MEF, which
 * builds a new view per import. The constructor keeps the view model in a dependency property and
 * makes it the DataContext for the XAML bindings. Dispose forwards to the view model, so disposing
 * the view also ends the view model's life.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Platform.ViewModels.Chart.ViewModels.Indicators.IndicatorSettings;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.Indicators.IndicatorSettings
{
    [Export(typeof(IViewFor<IndicatorPointSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class IndicatorPointSettingsView : UserControl, IViewFor<IndicatorPointSettingsViewModel>, IDisposable
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(IndicatorPointSettingsViewModel), typeof(IndicatorPointSettingsView), new PropertyMetadata(null));

        [ImportingConstructor]
        public IndicatorPointSettingsView(IndicatorPointSettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
        }

        public IndicatorPointSettingsViewModel ViewModel
        {
            get => (IndicatorPointSettingsViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public void Dispose()
        {
            // Null-conditional, so a view whose ViewModel was cleared disposes nothing.
            ViewModel?.Dispose();
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IndicatorPointSettingsViewModel)value!;
        }
    }
}
