// Stands in for the chart engine (DradaLix.Chart): conversions between points and pixels.

#region using directives
using System;
#endregion

namespace DradaLix.Chart.Extensions
{
    public static class DpiExtensions
    {
        private const float PointsPerInch = 72f;

        /// <summary>
        /// A point is 1/72 inch. Example: 15 pt at 96 DPI is 20 px.
        /// </summary>
        public static int PtToPx(this float pt, float dpi) => (int)Math.Round(pt * dpi / PointsPerInch);

        public static float PxToPt(this int px, float dpi) => px * PointsPerInch / dpi;
    }
}
