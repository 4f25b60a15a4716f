using System;
using System.ComponentModel.Composition;

using ReactiveUI;

namespace Platform.ViewModels.Chart.ViewModels.Indicators.IndicatorSettings
{
    /// <summary>
    /// One row of an indicator's settings dialog: a decimal parameter. It holds no resources of its own.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class IndicatorParameterFloatSettingsViewModel : ReactiveObject, IDisposable
    {
        public void Dispose()
        {
        }
    }
}
