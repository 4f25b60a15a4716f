// Stands in for ReactiveUI.Fody (ReactiveUI.Fody.Helpers.ReactiveAttribute).

using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>
    /// Marks an auto-property of a ReactiveObject whose setter the ReactiveUI Fody weaver rewrites
    /// to raise PropertyChanging/PropertyChanged through RaiseAndSetIfChanged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
