namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    using System.ComponentModel.Composition;
    using System.Reactive;

    using Platform.ViewModels.ViewModels.Base;

    using ReactiveUI;

    /// <summary>
    /// The indicators dialog of a chart (its owner): it opens the chart's indicator settings, and
    /// Ok and Cancel close it.
    /// </summary>
    [Export(typeof(IIndicatorsManagementViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class IndicatorsManagementViewModel : SettingsViewModelBase, IIndicatorsManagementViewModel
    {
        #region Constructors

        public IndicatorsManagementViewModel()
        {
            OpenIndicatorSettingsCommand = ReactiveCommand.Create(() => (Owner as IChartViewModel)?.OpenIndicatorSettings());
        }

        #endregion

        #region Properties

        public ReactiveCommand<Unit, Unit> OpenIndicatorSettingsCommand { get; }

        #endregion

        #region Methods

        public void Dispose()
        {
            OpenIndicatorSettingsCommand.Dispose();
        }

        #endregion
    }
}
