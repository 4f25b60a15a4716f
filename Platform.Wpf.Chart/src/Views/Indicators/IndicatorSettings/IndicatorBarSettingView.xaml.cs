/*
 * Backs an editor for IndicatorBarSettingsViewModel, which MEF supplies through the importing
 * constructor, creating a new view per import. The view model lives in a dependency property and
 * is also the DataContext the XAML binds to. Disposing the view disposes the view model, so the
 * two share one lifetime.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.Chart.ViewModels.Indicators.IndicatorSettings;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.Indicators.IndicatorSettings
{
    [Export(typeof(IViewFor<IndicatorBarSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class IndicatorBarSettingView : UserControl, IViewFor<IndicatorBarSettingsViewModel>, IDisposable
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(IndicatorBarSettingsViewModel), typeof(IndicatorBarSettingView), new PropertyMetadata(null));

        [ImportingConstructor]
        public IndicatorBarSettingView(IndicatorBarSettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
        }

        public IndicatorBarSettingsViewModel ViewModel
        {
            get => (IndicatorBarSettingsViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of another type throws InvalidCastException here; null is stored as is.
            set => ViewModel = (IndicatorBarSettingsViewModel)value!;
        }
    }
}
