using System;
using System.ComponentModel.Composition;

using ReactiveUI;

namespace Platform.ViewModels.Chart.ViewModels.Indicators.IndicatorSettings
{
    /// <summary>
    /// One row of an indicator's settings dialog: a whole-number parameter. It holds no resources of its own.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class IndicatorParameterIntegerSettingsViewModel : ReactiveObject, IDisposable
    {
        public void Dispose()
        {
        }
    }
}
