/*
 * Binds an editor for an integer indicator parameter to the
 * IndicatorParameterIntegerSettingsViewModel that MEF passes to the constructor, with a new view
 * per import. The view model is both the ViewModel dependency property value and the DataContext
 * for the XAML. Disposing the view disposes the view model as well, so the view owns it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Platform.ViewModels.Chart.ViewModels.Indicators.IndicatorSettings;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.Indicators.IndicatorSettings
{
    [Export(typeof(IViewFor<IndicatorParameterIntegerSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class IndicatorParameterSettingView : UserControl, IViewFor<IndicatorParameterIntegerSettingsViewModel>, IDisposable
    {
        /// <summary>
        /// Registered with a null default, which the constructor replaces straight after
        /// InitializeComponent.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(IndicatorParameterIntegerSettingsViewModel), typeof(IndicatorParameterSettingView), new PropertyMetadata(null));

        [ImportingConstructor]
        public IndicatorParameterSettingView(IndicatorParameterIntegerSettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
        }

        public IndicatorParameterIntegerSettingsViewModel ViewModel
        {
            get => (IndicatorParameterIntegerSettingsViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            // Accepts only IndicatorParameterIntegerSettingsViewModel or null; any other type
            // throws on the cast.
            set => ViewModel = (IndicatorParameterIntegerSettingsViewModel)value!;
        }
    }
}
