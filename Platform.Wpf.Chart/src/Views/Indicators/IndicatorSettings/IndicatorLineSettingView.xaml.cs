/*
 * Pairs the line-settings editor with an IndicatorLineSettingsViewModel handed in by MEF, which
 * creates a new view for each import. The view model is held in a dependency property and set as
 * DataContext, so the XAML binds straight to it. When the view is disposed, it disposes the view
 * model too.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Platform.ViewModels.Chart.ViewModels.Indicators.IndicatorSettings;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.Indicators.IndicatorSettings
{
    [Export(typeof(IViewFor<IndicatorLineSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class IndicatorLineSettingView : UserControl, IViewFor<IndicatorLineSettingsViewModel>, IDisposable
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(IndicatorLineSettingsViewModel), typeof(IndicatorLineSettingView), new PropertyMetadata(null));

        [ImportingConstructor]
        public IndicatorLineSettingView(IndicatorLineSettingsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
        }

        public IndicatorLineSettingsViewModel ViewModel
        {
            get => (IndicatorLineSettingsViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }

        /// <summary>
        /// Non-generic IViewFor access used by ReactiveUI; the setter casts, so only
        /// IndicatorLineSettingsViewModel or null is accepted.
        /// </summary>
        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IndicatorLineSettingsViewModel)value!;
        }
    }
}
