using System;

using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Base
{
    /// <summary>
    /// What a widget's view uses of its view model: the settings it reads and writes, the parts it
    /// attaches and the events it answers.
    /// </summary>
    public interface IWidgetViewModel<TSettings> : IWidgetViewModel, IComponent
    {
        event Action OnDispose;

        event Action ShowSettings;

        event Action OnSettingsImport;

        event Action OnSettingsExport;

        TSettings Settings { get; set; }
    }
}
