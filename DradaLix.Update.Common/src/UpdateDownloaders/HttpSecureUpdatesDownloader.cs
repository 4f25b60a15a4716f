/*
 * Variant that sends a login, password and SecurityProtocolType, fixed when the object is
 * constructed, to GetSecureResponseStream for every manifest and file request. The same
 * credentials apply to every URI this instance fetches, and the fourth argument is always null.
 */
using System;
using System.IO;
using System.Net;

namespace DradaLix.Update.Common.UpdateDownloaders
{
    public class HttpSecureUpdatesDownloader : BaseHttpUpdatesDownLoader
    {
        private string Login { get; }
        private string Password { get; }
        private SecurityProtocolType SecurityProtocolType { get; }

        public HttpSecureUpdatesDownloader(string login, string password, SecurityProtocolType securityProtocolType)
        {
            Login = login;
            Password = password;
            SecurityProtocolType = securityProtocolType;
        }

        protected override Stream GetResponseStream(Uri sourceUri)
        {
            return sourceUri.GetSecureResponseStream(Login, Password, SecurityProtocolType, null);
        }
    }
}
