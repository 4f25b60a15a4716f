/*
 * Connects an editor for a float indicator parameter to its
 * IndicatorParameterFloatSettingsViewModel. MEF calls the constructor and creates a fresh view per
 * import; the constructor stores the view model in the ViewModel dependency property and sets it
 * as DataContext for the XAML bindings. Dispose passes disposal on to the view model.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.Chart.ViewModels.Indicators.IndicatorSettings;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.Indicators.IndicatorSettings
{
    [Export(typeof(IViewFor<IndicatorParameterFloatSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class IndicatorFloatParameterSettingView : UserControl, IViewFor<IndicatorParameterFloatSettingsViewModel>, IDisposable
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(IndicatorParameterFloatSettingsViewModel), typeof(IndicatorFloatParameterSettingView), new PropertyMetadata(null));

        [ImportingConstructor]
        public IndicatorFloatParameterSettingView(IndicatorParameterFloatSettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            // XAML bindings without an explicit source resolve against DataContext, not the
            // ViewModel property.
            DataContext = ViewModel;
        }

        public IndicatorParameterFloatSettingsViewModel ViewModel
        {
            get => (IndicatorParameterFloatSettingsViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public void Dispose()
        {
            // Does nothing if ViewModel was set to null through either setter.
            ViewModel?.Dispose();
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IndicatorParameterFloatSettingsViewModel)value!;
        }
    }
}
