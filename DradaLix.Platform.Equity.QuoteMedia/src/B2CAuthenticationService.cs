/*
 * Wraps the base login so that, before it runs, a resubscribe request is posted to an admin server
 * mapped from the domain and port, and the shared QuoteMedia provider is authenticated with the
 * same credentials. A QuoteMedia failure is only written to the console, so the base login alone
 * decides the result. Logout stops the QuoteMedia provider before the base logout.
 */
using System;
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Threading.Tasks;
using DradaLix.Platform.Models;
using DradaLix.Platform.Shared.Services;

namespace DradaLix.Platform.Equity.QuoteMedia
{
    [Export(typeof(IAuthenticationService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class B2CAuthenticationService : AuthenticationService
    {
        private readonly B2CQuoteMediaDataProvider _quoteMediaDataProvider;
        [ImportingConstructor]
        public B2CAuthenticationService(SessionManager sessionManager, B2CQuoteMediaDataProvider quoteMediaDataProvider) :base(sessionManager)
        {
            _quoteMediaDataProvider = quoteMediaDataProvider;
        }


        public override async Task<AuthenticationResult> Login(string name, string password, string domain, int port)
        {
            string qmServer;
            
            // Host and port are joined by a colon, e.g. domain "quotes" with port 443 gives
            // "quotes:443"; keys with no mapping skip the resubscribe call.
            var serverKey = $"{domain}:{port}";
            if (MappingServerToQmAdmin.ServerPortToQmPort.TryGetValue(serverKey, out qmServer))
            {
                var httpClient = new HttpClient();
                // The path is appended directly to the mapped value, so that value must end with a
                // slash; the response is not inspected.
                var task = await httpClient.PostAsync($"{qmServer}api/User/resubscribeUserAutomatically?username={name}", null); 
            }

            try
            {
                await _quoteMediaDataProvider.Authenticate(name, password);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return await base.Login(name, password, domain, port);
        }

        public override void Logout()
        {
            _quoteMediaDataProvider.Stop();
            base.Logout();
        }
    }
}
