/*
 * Feeds crypto historical data requests and responses through the shared historical stock manager,
 * giving importers one shared instance. Each override wraps its crypto argument in an adapter and
 * hands it straight to the matching base method, so all request tracking and response handling
 * stays in the base.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Adapters.Historical;
using DradaLix.Platform.Crypto.Adapters;
using DradaLix.Platform.Common.Historical;
using DradaLix.Platform.Shared.Services;
using DradaLix.Platform.Shared;

namespace DradaLix.Platform.Crypto.Historical
{
    /// <summary>
    /// Exported only under its concrete type, so importers must ask for
    /// CryptoHistoricalStockManager rather than the base type.
    /// </summary>
    [Export(typeof(CryptoHistoricalStockManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoHistoricalStockManager : HistoricalStockManagerBase<CryptoHistoricalDataRequest, CryptoHistoricalDataResponse>
    {
        /// <summary>
        /// The imported crypto requests service is passed unchanged to the base constructor.
        /// </summary>
        [ImportingConstructor]
        public CryptoHistoricalStockManager(ICryptoHistoricalRequestsService cryptoHistoricalRequestsService) : base(cryptoHistoricalRequestsService)
        {

        }

        /// <summary>
        /// Requests and responses are wrapped in adapters so the shared base logic works on the
        /// crypto message types.
        /// </summary>
        public override void SendHistoricalDataRequest(CryptoHistoricalDataRequest request, bool isDateRangeCustom)
        {
            base.SendHistoricalDataRequest(new CryptoHistoricalDataRequestAdapter(request), isDateRangeCustom);
        }

        /// <summary>
        /// A fresh adapter is made on each call; no wrapper is kept between calls.
        /// </summary>
        protected override void UpdateLastRequestDate(CryptoHistoricalDataRequest lastRequest)
        {
            base.UpdateLastRequestDate(new CryptoHistoricalDataRequestAdapter(lastRequest));
        }

        public override void ProcessHistoricalDataResponse(CryptoHistoricalDataResponse response)
        {
            // Responses use the generic adapter over the crypto response type, while requests use
            // a dedicated adapter class.
            base.ProcessHistoricalDataResponse(new HistoricalDataResponseAdapter<CryptoHistoricalDataResponse>(response));
        }
    }
}
