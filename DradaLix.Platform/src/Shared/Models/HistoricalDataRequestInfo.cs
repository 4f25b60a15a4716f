using DradaLix.Platform.Common.Interfaces;

namespace DradaLix.Platform.Shared.Models
{
    /// <summary>
    /// A historical data subscriber with its last request, kept so the request can be sent again
    /// after a reconnect.
    /// </summary>
    public class HistoricalDataRequestInfo<TRequest, TResponse>
    {
        #region Constructors

        public HistoricalDataRequestInfo(IHistoricalDataSubscriber<TResponse> owner)
        {
            Owner = owner;
        }

        #endregion

        #region Properties

        public IHistoricalDataSubscriber<TResponse> Owner { get; }

        public bool IsDateRangeCustom { get; set; }

        public TRequest LastRequest { get; set; }

        #endregion
    }
}
