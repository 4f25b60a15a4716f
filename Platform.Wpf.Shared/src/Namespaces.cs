// Component of DradaLix.Framework.Wpf.Shared.Mvvm, the base of both hotkey view models, which the
// first commit imports and does not hold: with only what they use of it. PlatformHotKeysViewModel
// also imports DradaLix.Platform.Settings, none of whose types it uses.
using System;
using ReactiveUI;

namespace DradaLix.Framework.Wpf.Shared.Mvvm
{
    /// <summary>
    /// A reactive view model that releases what it holds on Dispose.
    /// </summary>
    public class Component : ReactiveObject, IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}

namespace DradaLix.Platform.Settings
{
}
