/*
 * Variant whose response streams come from the Uri's GetResponseStream extension, with no
 * credentials.
 */
using System;
using System.IO;

namespace DradaLix.Update.Common.UpdateDownloaders
{
    public class HttpNonSecureUpdatesDownloader : BaseHttpUpdatesDownLoader
    {
        protected override Stream GetResponseStream(Uri sourceUri)
        {
            return sourceUri.GetResponseStream();
        }
    }
}
