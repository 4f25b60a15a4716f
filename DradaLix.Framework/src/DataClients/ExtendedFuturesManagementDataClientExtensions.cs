namespace DradaLix.Framework.DataClients
{
    using DradaLix.Framework.DataListeners;
    using DradaLix.Framework.Messages.RequestsAndResults;

    /// <summary>
    /// Provides extended functionality for <c>ManagementDataClient</c>.
    /// </summary>
    public static class ExtendedFuturesManagementDataClientExtensions
    {
        /// <summary>
        /// Gets <c>FuturesExtendedAccountDataListener</c> instance from managementDataClient.DataListeners.
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <returns>Instance of <c>FuturesExtendedAccountDataListener</c> or null.</returns>
        public static FuturesExtendedAccountDataListener? GetExtendedFuturesAccountDataListener(
            this ManagementDataClient client) =>
            client.GetDataListener<FuturesExtendedAccountDataListener>();

        /// <summary>
        /// Sends request <c>FuturesAccountReloadBalanceRequest</c> to management through
        /// <c>ManagementDataClient</c> if transport is not null and if the client is connected otherwise
        /// throws exception if transport is null or the client isn't connected
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <param name="request">Instance to be send.</param>
        public static void SendRequestReloadAccountBalance(
            this ManagementDataClient client,
            FuturesAccountReloadBalanceRequest request) =>
            client.ExposedClientSend(request);
    }
}
