/*
 * Shared compiled pattern matching digits with at most one dot, empty text included.
 */
using System.Text.RegularExpressions;

namespace Platform.Wpf.Shared
{
    public static class DefaultRegex
    {
        public static Regex NumericRegex { get; } = new Regex(@"^[0-9]*(?:\.[0-9]*)?$", RegexOptions.Compiled);
    }
}
