// Stands in for the chart engine (DradaLix.Chart): the bars a chart component holds.

#region using directives
using System.Collections.Generic;
using System.Linq;
using DradaLix.Chart.Common.Models.Instruments;
#endregion

namespace DradaLix.Chart.Models
{
    /// <summary>
    /// The instrument and its bars, oldest first. Each change swaps in a new array and raises
    /// Version, so the render loop can read Bars on its own thread while a feed writes.
    /// </summary>
    public class HistoricalBars
    {
        #region Fields

        private readonly object _sync = new object();
        private Bar[] _bars = new Bar[0];

        #endregion
        #region Properties

        public Stock Stock { get; private set; }

        public IReadOnlyList<Bar> Bars => _bars;

        /// <summary>Raised by one on every change.</summary>
        public int Version { get; private set; }

        #endregion
        #region Methods

        /// <summary>
        /// Replaces the instrument and all its bars.
        /// </summary>
        public void Load(Stock stock, IEnumerable<Bar> bars)
        {
            lock (_sync)
            {
                Stock = stock;
                _bars = bars.ToArray();
                Version++;
            }
        }

        /// <summary>
        /// A bar with the time of the last bar replaces it; any other bar is added after it.
        /// </summary>
        public void Update(Bar bar)
        {
            lock (_sync)
            {
                var bars = _bars;
                var replacesLast = bars.Length > 0 && bars[bars.Length - 1].Time == bar.Time;
                var updated = new Bar[replacesLast ? bars.Length : bars.Length + 1];
                bars.CopyTo(updated, 0);
                updated[updated.Length - 1] = bar;
                _bars = updated;
                Version++;
            }
        }

        #endregion
    }
}
