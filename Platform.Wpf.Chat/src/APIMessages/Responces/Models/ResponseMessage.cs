/*
 * Reply whose payload is plain Message text, read for kick_user.
 */
namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class ResponseMessage : BasicResponse
    {
        public string Message { get; set; }
    }
}
