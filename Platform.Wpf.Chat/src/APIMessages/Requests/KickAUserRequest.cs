/*
 * Kick request naming a user; the inherited Action has no default, so the sender sets it.
 */
namespace Platform.Wpf.Chat.APIMessages.Requests
{
    public class KickAUserRequest : BasicResponse
    {
        public string AccessToken { get; set; }
        public string NickName { get; set; }
    }
}
