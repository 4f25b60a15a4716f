/*
 * Gives ManagementDataClient crypto-account calls as extension methods. One fetches the client's
 * CryptoAccountDataListener through GetDataListener. Each of the others passes one typed request
 * message to ExposedClientSend without changing it. None of them builds, checks or waits on
 * anything, so the caller must fill in the request, including its request id, before calling.
 */
using DradaLix.Framework.Messages;
using DradaLix.Shared.MessageProcessing;
using Newtonsoft.Json;

namespace DradaLix.Framework.DataClients
{
    public static class CryptoManagementDataClientExtensions
    {
        public static CryptoAccountDataListener GetCryptoAccountDataListener(
            this ManagementDataClient client)
        {
            return client.GetDataListener<CryptoAccountDataListener>();
        }

        public static void SendLinkedAccountsRequest(this ManagementDataClient client,
            CryptoLinkedAccountsRequest request)
        {
            client.ExposedClientSend(request);
        }

        public static void SendAccountInfoRequest(this ManagementDataClient client,
            CryptoAccountInfoRequest request)
        {
            client.ExposedClientSend(request);
        }

        public static void SendAccountInfoUpdateRequest(this ManagementDataClient client,
            CryptoAccountInfoUpdateRequest request)
        {
            client.ExposedClientSend(request);
        }

        public static void SendUserAccountLinkUpdateRequest(this ManagementDataClient client,
            UserCryptoAccountLinkInfoUpdateRequest request)
        {
            client.ExposedClientSend(request);
        }

        public static void SendAccountsInfoByGroupIdRequest(this ManagementDataClient client, 
            CryptoAccountsInfoByGroupIdRequest request)
        {
            client.ExposedClientSend(request);
        }

        /// <summary>
        /// The parameter type is written with its namespace because the request class lives in
        /// RequestsAndResults, which this file does not import.
        /// </summary>
        public static void SendAccountCreationRequest(this ManagementDataClient client,
            Framework.Messages.RequestsAndResults.CryptoAccountCreationRequest request)
        {
            client.ExposedClientSend(request);
        }
    }
}
