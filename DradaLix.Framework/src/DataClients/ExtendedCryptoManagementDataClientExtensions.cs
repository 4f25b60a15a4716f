/*
 * Adds two things to ManagementDataClient: a lookup for the CryptoExtendedAccountDataListener, and
 * a call that hands a balance-reload request to ExposedClientSend as is. The caller sets the
 * request id and account name.
 */
using DradaLix.Framework.DataListeners;
using DradaLix.Framework.Messages.RequestsAndResults;
using DradaLix.Shared.MessageProcessing;

namespace DradaLix.Framework.DataClients
{
  public static class ExtendedCryptoManagementDataClientExtensions
	{
		public static CryptoExtendedAccountDataListener GetExtendedCryptoAccountDataListener(
			this ManagementDataClient client)
		{
			return client.GetDataListener<CryptoExtendedAccountDataListener>();
		}

		public static void SendRequestReloadAccountBalance(this ManagementDataClient client, 
			CryptoAccountReloadBalanceRequest request)
		{
			client.ExposedClientSend(request);
		}
	}
}
