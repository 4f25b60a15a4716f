/*
 * Chat message request that sends Instance to room RoomId under NickName with the access token;
 * Action defaults to new_message.
 */
namespace Platform.Wpf.Chat.APIMessages.Requests
{
    public class SendMessageRequest
    {
        public string Action { get; set; } = "new_message";
        public string Instance { get; set; }
        public string AccessToken { get; set; }
        public string NickName { get; set; }
        public int RoomId { get; set; }
    }
}
