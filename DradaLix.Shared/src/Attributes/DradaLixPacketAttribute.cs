using System;

namespace DradaLix.Shared.Attributes
{
    /// <summary>
    /// Marks a message class that travels over the wire; the packet codec discovers the marked
    /// classes (they are also MEF exports) and decodes each packet to its exact class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DradaLixPacketAttribute : Attribute
    {
    }
}
