/*
 * Holds what is needed to reach an update repository: a login and password, the manifest URL and
 * the SecurityProtocolType used when loading.
 */
namespace DradaLix.Manifest.Common
{
    using System.Net;

    /// <summary>
    /// The class does no validation, so unset strings stay null and ProtocolType stays at
    /// default(SecurityProtocolType).
    /// </summary>
    public class UpdateDataCredentials
    {
        /// <summary>
        /// Gets or sets updates repository login.
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Gets or sets updates repository password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets url to manifest.
        /// </summary>
        public string ManifestUrl { get; set; }

        /// <summary>
        /// Gets or sets  netwok protocol for updates loading.
        /// </summary>
        public SecurityProtocolType ProtocolType { get; set; }
    }
}
