/*
 * Opens response streams for a URI, with or without credentials, and checks that a URI names a
 * file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;

namespace DradaLix.Update.Common
{
    public static class UriExtension
    {
        public static Stream GetResponseStream(this Uri uri)
        {
            var request = WebRequest.Create(uri);

            var response = request.GetResponse();

            var responseStream = response.GetResponseStream();

            return responseStream;
        }

        /// <summary>
        /// The protocol and certificate callback are set on ServicePointManager, which is
        /// process-wide, so they also apply to every later request; a null callback restores
        /// default certificate validation.
        /// </summary>
        public static Stream GetSecureResponseStream(this Uri uri, string login, string password, SecurityProtocolType securityProtocolType, RemoteCertificateValidationCallback serverCertificateValidationCallback = null)
        {
            var request = WebRequest.Create(uri);
            request.Credentials = new NetworkCredential(login, password);

            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = securityProtocolType;
            ServicePointManager.ServerCertificateValidationCallback = serverCertificateValidationCallback;

            var response = request.GetResponse();
            var responseStream = response.GetResponseStream();

            return responseStream;
        }

        public static void ValidateFileName(this Uri uri)
        {
            var fileName = Path.GetFileName(uri.AbsolutePath);

            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("File name is empty.");
            }
        }
    }
}
