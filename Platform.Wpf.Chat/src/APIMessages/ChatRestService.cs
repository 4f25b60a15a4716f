/*
 * Uploads a local file to the chat upload address as a multipart form, together with the access
 * token. It hands back the server's reply body as a stream, or null when the status is not a
 * success.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Platform.Wpf.Chat.APIMessages
{
    public class ChatRestService
    {
        public async Task<Stream> Upload(string fileUrl, string token)
        {
            try
            {
                // ServicePointManager is static, so this TLS 1.1 and 1.2 choice applies to the
                // whole process and is set before the request goes out.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // FileShare.ReadWrite lets the file be opened even while another process has it
                // open for writing.
                using (var fileStream = new FileStream(fileUrl, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    HttpContent content = new StreamContent(fileStream);

                    using (HttpClient httpClient = new HttpClient())
                    {
                        using (MultipartFormDataContent formData = new MultipartFormDataContent())
                        {
                            // The file goes in the form part named data with file name file1, and
                            // the token follows as a plain text field.
                            formData.Add(content, "data", "file1");
                            formData.Add(new StringContent(token), "token");

                            var response = await httpClient.PostAsync(
                                Properties.Settings.Default.ChatUploadUrl, formData);

                            if (!response.IsSuccessStatusCode)
                            {
                                return null;
                            }

                            return await response.Content.ReadAsStreamAsync();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
