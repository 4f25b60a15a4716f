/*
 * Declares an equity account data listener that is exported for composition and gives
 * ManagementDataClient extension methods for equity account work. The two getters fetch listener
 * instances from the client by type. Every Send method passes its request object unchanged to
 * ExposedClientSend and returns nothing, so no outcome reaches the caller through these methods.
 */
using System.Composition;
using DradaLix.Shared.Attributes;
using DradaLix.Shared.Logger;

namespace DradaLix.Framework.DataListeners
{
    /// <summary>
    /// The Export attribute makes the class discoverable by System.Composition containers.
    /// </summary>
    [Export]
    [DradaLixManagementDataListener]
    public sealed class EquityExtendedAccountDataListener : BaseDataListener
    {
        protected override void FillActionsMap()
        {
        }
    }
}
namespace DradaLix.Framework.DataClients
{
    using DradaLix.Framework.DataListeners;
    using DradaLix.Framework.Messages;
    using DradaLix.Framework.Messages.RequestsAndResults;

    public static class EquityManagementDataClientExtensions
    {
        /// <summary>
        /// Resolves the listener through the client's generic lookup, so the caller gets whatever
        /// instance the client holds for this type.
        /// </summary>
        public static EquityAccountDataListener GetAccountDataListener(this ManagementDataClient client)
        {
            return client.GetDataListener<EquityAccountDataListener>();
        }

        /// <summary>
        /// The request is forwarded without validation, so callers must fully populate it before
        /// sending.
        /// </summary>
        public static void SendAccountsInfoByGroupIdRequest(this ManagementDataClient client, EquityAccountsInfoByGroupIdRequest request)
        {
            client.ExposedClientSend(request);
        }

        public static void SendLinkedAccountsRequest(this ManagementDataClient client, LinkedEquityAccountsRequest request)
        {
            client.ExposedClientSend(request);
        }

        public static void SendAccountInfoRequest(this ManagementDataClient client, EquityAccountInfoRequest equityAccountInfoRequest)
        {
            client.ExposedClientSend(equityAccountInfoRequest);
        }

        public static void SendAccountInfoUpdateRequest(this ManagementDataClient client, EquityAccountInfoUpdateRequest request)
        {
            client.ExposedClientSend(request);
        }

        public static void SendUserAccountLinkUpdateRequest(this ManagementDataClient client, UserEquityAccountLinkInfoUpdateRequest request)
        {
            client.ExposedClientSend(request);
        }

        public static void SendAccountCreationRequest(this ManagementDataClient client, EquityAccountCreationRequest request)
        {
            client.ExposedClientSend(request);
        }
    }

    public static class ExtendedEquityManagementDataClientExtensions
    {
        /// <summary>
        /// Uses the same lookup as GetAccountDataListener, keyed on the extended listener type
        /// declared above.
        /// </summary>
        public static EquityExtendedAccountDataListener GetExtendedEquityAccountDataListener(this ManagementDataClient client)
        {
            return client.GetDataListener<EquityExtendedAccountDataListener>();
        }

        /// <summary>
        /// Forwards the reload request directly and, like the other send helpers, reports no
        /// result.
        /// </summary>
        public static void SendRequestReloadAccountBalance(this ManagementDataClient client, EquityAccountReloadBalanceRequest request)
        {
            client.ExposedClientSend(request);
        }
    }

}
