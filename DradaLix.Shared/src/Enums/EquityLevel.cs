using System;

namespace DradaLix.Shared
{
    /// <summary>
    /// Book levels an equity level belongs to.
    /// </summary>
    [Flags]
    public enum EquityLevel
    {
        Level0 = 0,
        TopOfBook = 1
    }
}
