/*
 * Compares doubles with an absolute tolerance of 1e-9 instead of exact equality. For any two
 * finite values, exactly one of Less, Equal and Greater holds, and LessEqual and GreaterEqual
 * include the tolerance band.
 */
using System;

namespace DradaLix.Shared.Utils
{
    /// <summary>
    /// Price comparisons with a tolerance, since exact double equality can fail after arithmetic.
    /// </summary>
    public static class DoubleExtensions
    {
        #region Constants

        public const double Tolerance = 0.000000001;

        #endregion

        public static bool Equal(this double value, double other)
        {
            // 0.1 + 0.2 differs from 0.3 by about 5.6e-17, so Equal is true; a NaN on either side
            // makes it false.
            return Math.Abs(value - other) < Tolerance;
        }

        public static bool Less(this double value, double other)
        {
            return value < other && !value.Equal(other);
        }

        public static bool Greater(this double value, double other)
        {
            return value > other && !value.Equal(other);
        }

        public static bool LessEqual(this double value, double other)
        {
            return value < other || value.Equal(other);
        }

        public static bool GreaterEqual(this double value, double other)
        {
            return value > other || value.Equal(other);
        }
    }
}
