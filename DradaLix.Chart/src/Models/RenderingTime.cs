// Stands in for the chart engine (DradaLix.Chart): the timing of one render tick.

#region using directives
using System;
#endregion

namespace DradaLix.Chart.Models
{
    public class RenderingTime
    {
        public RenderingTime(TimeSpan drawnAt, TimeSpan elapsed)
        {
            DrawnAt = drawnAt;
            Elapsed = elapsed;
        }

        /// <summary>When the previous frame was drawn.</summary>
        public TimeSpan DrawnAt { get; }

        /// <summary>The time since then.</summary>
        public TimeSpan Elapsed { get; }
    }
}
