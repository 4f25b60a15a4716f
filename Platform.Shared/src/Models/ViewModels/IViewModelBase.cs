using System;

namespace Platform.Shared.Models.ViewModels
{
    /// <summary>
    /// A widget's view model as the shell keeps it: its instance id (the "_&lt;id&gt;" of the
    /// panel name) and its disposal when the panel closes.
    /// </summary>
    public interface IViewModelBase : IDisposable
    {
        int Id { get; set; }
    }
}
