namespace DradaLix.Framework.DataClients
{
    using DradaLix.Framework.DataListeners;
    using DradaLix.Framework.Messages;
    using DradaLix.Framework.Messages.RequestsAndResults;

    /// <summary>
    /// Provides extended functionality for <c>ManagementDataClient</c>.
    /// </summary>
    public static class FuturesManagementDataClientExtensions
    {
        /// <summary>
        /// Gets <c>FuturesAccountDataListener</c> instance from managementDataClient.DataListeners.
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <returns>Instance of <c>FuturesAccountDataListener</c> or null.</returns>
        public static FuturesAccountDataListener? GetFuturesAccountDataListener(
            this ManagementDataClient client) =>
            client.GetDataListener<FuturesAccountDataListener>();

        /// <summary>
        /// Sends request <c>FuturesLinkedAccountsRequest</c> to management through
        /// <c>ManagementDataClient</c> if transport is not null and if the client is connected otherwise
        /// throws exception if transport is null or the client isn't connected
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <param name="request">Instance to be send.</param>
        public static void SendLinkedAccountsRequest(
            this ManagementDataClient client,
            FuturesLinkedAccountsRequest request) =>
            client.ExposedClientSend(request);

        /// <summary>
        /// Sends request <c>FuturesAccountInfoRequest</c> to management through
        /// <c>ManagementDataClient</c> if transport is not null and if the client is connected otherwise
        /// throws exception if transport is null or the client isn't connected
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <param name="request">Instance to be send.</param>
        public static void SendAccountInfoRequest(
            this ManagementDataClient client,
            FuturesAccountInfoRequest request) =>
            client.ExposedClientSend(request);

        /// <summary>
        /// Sends request <c>FuturesAccountInfoUpdateRequest</c> to management through
        /// <c>ManagementDataClient</c> if transport is not null and if the client is connected otherwise
        /// throws exception if transport is null or the client isn't connected
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <param name="request">Instance to be send.</param>
        public static void SendAccountInfoUpdateRequest(
            this ManagementDataClient client,
            FuturesAccountInfoUpdateRequest request) =>
            client.ExposedClientSend(request);

        /// <summary>
        /// Sends request <c>UserFuturesAccountLinkInfoUpdateRequest</c> to management through
        /// <c>ManagementDataClient</c> if transport is not null and if the client is connected otherwise
        /// throws exception if transport is null or the client isn't connected
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <param name="request">Instance to be send.</param>
        public static void SendUserAccountLinkUpdateRequest(
            this ManagementDataClient client,
            UserFuturesAccountLinkInfoUpdateRequest request) =>
            client.ExposedClientSend(request);

        /// <summary>
        /// Sends request <c>FuturesAccountsInfoByGroupIdRequest</c> to management through
        /// <c>ManagementDataClient</c> if transport is not null and if the client is connected otherwise
        /// throws exception if transport is null or the client isn't connected
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <param name="request">Instance to be send.</param>
        public static void SendAccountsInfoByGroupIdRequest(
            this ManagementDataClient client,
            FuturesAccountsInfoByGroupIdRequest request) =>
            client.ExposedClientSend(request);

        /// <summary>
        /// Sends request <c>FuturesAccountCreationRequest</c> to management through
        /// <c>ManagementDataClient</c> if transport is not null and if the client is connected otherwise
        /// throws exception if transport is null or the client isn't connected
        /// </summary>
        /// <param name="client">Instance of <c>ManagementDataClient</c>.</param>
        /// <param name="request">Instance to be send.</param>
        public static void SendAccountCreationRequest(
            this ManagementDataClient client,
            FuturesAccountCreationRequest request) =>
            client.ExposedClientSend(request);
    }
}
