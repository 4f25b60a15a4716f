using System;

namespace DradaLix.Shared.Attributes
{
    /// <summary>
    /// Marks a listener part that the management data client collects and hands out through
    /// GetDataListener.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DradaLixManagementDataListenerAttribute : Attribute
    {
    }
}
