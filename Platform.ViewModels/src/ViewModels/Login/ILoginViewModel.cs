using System;
using System.Threading.Tasks;

using DradaLix.Platform.Models;
using DradaLix.Platform.Shared;

namespace Platform.ViewModels.ViewModels.Login
{
    /// <summary>
    /// The sign-in to the trading server: the user name and the server (domain) the login view
    /// shows, the password it hands over, and the outcome the view shows or remembers.
    /// </summary>
    public interface ILoginViewModel : IDisposable
    {
        /// <summary>
        /// Raised after a successful sign-in with (remember me, user name, domain): the view
        /// remembers them for the next start.
        /// </summary>
        event Action<bool, string, string> UpdateLoginDataInSettings;

        /// <summary>
        /// Raised after a refused sign-in: the view clears its password box.
        /// </summary>
        event Action OnClearPassword;

        ServersConfig ServersConfig { get; }

        bool IsPassNullOrZero { get; set; }

        /// <summary>
        /// True while a sign-in waits for the server's answer.
        /// </summary>
        bool IsLogging { get; }

        /// <summary>
        /// The outcome of the last sign-in (the server's message on a refusal); null before one.
        /// </summary>
        AuthenticationResult AuthenticationResult { get; set; }

        /// <summary>
        /// Takes the login data the view remembered from the last run.
        /// </summary>
        void UpdateLoginData(bool rememberMe, string userName, string domain);

        /// <summary>
        /// Signs in with the user name and domain shown and the password given.
        /// </summary>
        Task Login(string password);
    }
}
