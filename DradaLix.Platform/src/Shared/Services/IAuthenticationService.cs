using System;
using System.Threading.Tasks;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models;

namespace DradaLix.Platform.Shared.Services
{
    /// <summary>
    /// Signs the user in to the trading server and out again; the management engines learn of each
    /// successful sign-in through AuthenticationSuccessResponse.
    /// </summary>
    public interface IAuthenticationService
    {
        bool IsLoggedIn { get; }

        IObservable<AuthenticationSuccessResponse> AuthenticationSuccessResponse { get; }

        Task<AuthenticationResult> Login(string name, string password, string domain, int port);

        Task<AuthenticationResult> ReLogin();

        void Logout();

        Task CancelLogin();
    }
}
