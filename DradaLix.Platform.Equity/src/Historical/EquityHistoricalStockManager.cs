/*
 * Equity variant of the shared historical stock manager, exported as one shared MEF instance. Each
 * override wraps the equity request or response in an adapter and hands it to the base, so the
 * common bookkeeping in HistoricalStockManagerBase works on the adapter type rather than on equity
 * messages.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Adapters.Historical;
using DradaLix.Platform.Equity.Adapters;
using DradaLix.Platform.Shared;
using DradaLix.Platform.Shared.Services;

namespace DradaLix.Platform.Equity.Historical
{
    [Export(typeof(EquityHistoricalStockManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityHistoricalStockManager : HistoricalStockManagerBase<EquityHistoricalDataRequest, EquityHistoricalDataResponse>
    {
        [ImportingConstructor]
        public EquityHistoricalStockManager(IEquityHistoricalRequestsService equityHistoricalRequestsService) : base(equityHistoricalRequestsService)
        {
        }

        /// <summary>
        /// A new adapter is built on every call. isDateRangeCustom passes through unchanged.
        /// </summary>
        public override void SendHistoricalDataRequest(EquityHistoricalDataRequest request, bool isDateRangeCustom)
            => base.SendHistoricalDataRequest(new EquityHistoricalDataRequestAdapter(request), isDateRangeCustom);

        /// <summary>
        /// Uses the same request adapter as sending, so the base records the last request date
        /// through the same interface.
        /// </summary>
        protected override void UpdateLastRequestDate(EquityHistoricalDataRequest lastRequest)
            => base.UpdateLastRequestDate(new EquityHistoricalDataRequestAdapter(lastRequest));

        /// <summary>
        /// Responses use the generic HistoricalDataResponseAdapter rather than an equity-specific
        /// one.
        /// </summary>
        public override void ProcessHistoricalDataResponse(EquityHistoricalDataResponse response)
            => base.ProcessHistoricalDataResponse(new HistoricalDataResponseAdapter<EquityHistoricalDataResponse>(response));
    }
}
