// Stands in for the chart engine (DradaLix.Chart): an opaque RGB colour.

#region using directives
using System;
using System.Globalization;
#endregion

namespace DradaLix.Chart.Common
{
    /// <summary>
    /// An opaque colour read from "#rrggbb". Equal colours give equal hash codes, which the
    /// texture cache uses as its key.
    /// </summary>
    public class Color
    {
        public Color(string code)
        {
            var value = int.Parse(code.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            R = (byte)(value >> 16);
            G = (byte)(value >> 8);
            B = (byte)value;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public override int GetHashCode() => (R << 16) | (G << 8) | B;
    }
}
