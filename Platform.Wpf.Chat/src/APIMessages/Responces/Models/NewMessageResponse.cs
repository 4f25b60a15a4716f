/*
 * Reply to new_message, wrapping the one Message it announces.
 */
namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class NewMessageResponse : BasicResponse
    {
        public Message Message { get; set; }
    }
}
