/*
 * Adapts futures crypto historical requests and responses to the shared historical stock manager
 * base. Each override wraps its argument, using a futures request adapter for requests and a
 * generic response adapter for responses, then hands the wrapped value to the base implementation.
 * The base receives the futures requests service through the constructor.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Adapters.Historical;
using DradaLix.Platform.Futures.Adapters;
using DradaLix.Platform.Shared.Services;
using DradaLix.Platform.Shared;

namespace DradaLix.Platform.Futures.Historical
{
    [Export(typeof(FuturesHistoricalStockManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesHistoricalStockManager : HistoricalStockManagerBase<CryptoHistoricalDataRequest, CryptoHistoricalDataResponse>
    {
        [ImportingConstructor]
        public FuturesHistoricalStockManager(IFuturesHistoricalRequestsService cryptoHistoricalRequestsService)
            : base(cryptoHistoricalRequestsService) { }

        #region HistoricalStockManagerBase implementation

        /// <summary>
        /// Only the request is wrapped; isDateRangeCustom goes to the base unchanged.
        /// </summary>
        public override void SendHistoricalDataRequest(CryptoHistoricalDataRequest request, bool isDateRangeCustom)
        {
            base.SendHistoricalDataRequest(new FuturesHistoricalDataRequestAdapter(request), isDateRangeCustom);
        }

        /// <summary>
        /// Wraps the request the same way as SendHistoricalDataRequest, so the base sees both calls
        /// in adapter form.
        /// </summary>
        protected override void UpdateLastRequestDate(CryptoHistoricalDataRequest lastRequest)
        {
            base.UpdateLastRequestDate(new FuturesHistoricalDataRequestAdapter(lastRequest));
        }

        public override void ProcessHistoricalDataResponse(CryptoHistoricalDataResponse response)
        {
            // The response adapter is generic over the response type, unlike the futures-specific
            // request adapter.
            base.ProcessHistoricalDataResponse(new HistoricalDataResponseAdapter<CryptoHistoricalDataResponse>(response));
        }

        #endregion
    }
}
