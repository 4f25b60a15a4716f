// Stands in for ReactiveUI.Fody (ReactiveUI.Fody.Helpers.ReactiveAttribute).

namespace ReactiveUI.Fody.Helpers
{
    using System;

    /// <summary>
    /// Marks an auto-property of a ReactiveObject whose setter the ReactiveUI Fody weaver rewrites
    /// to raise PropertyChanging/PropertyChanged through RaiseAndSetIfChanged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
