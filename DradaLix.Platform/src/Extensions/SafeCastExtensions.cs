/*
 * Converts a double to decimal, yielding zero for NaN or values outside decimal's range.
 */
namespace DradaLix.Platform.Extensions
{
    public static class SafeCastExtensions
    {
        public static decimal SafeCastToDecimal(this double d)
        {
            if (d > (double) decimal.MaxValue || d < (double) decimal.MinValue || double.IsNaN(d))
                return decimal.Zero;
            return (decimal) d;
        }
    }
}
