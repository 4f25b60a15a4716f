/*
 * Describes an upload by address and file object, with Method defaulting to POST.
 */
namespace Platform.Wpf.Chat.APIMessages.Requests
{
    public class UploadFileRequest
    {
        public string Method { get; set; } = "POST";
        public string URL { get; set; }
        public object File { get; set; }
    }
}
