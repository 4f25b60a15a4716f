/*
 * Join request made of a room Id and the access token, with Action defaulting to join_room.
 */
namespace Platform.Wpf.Chat.APIMessages.Requests
{
    public class JoinRequest
    {
        public string Action { get; set; } = "join_room";
        public string AccessToken { get; set; }
        public int Id { get; set; }
    }
}
