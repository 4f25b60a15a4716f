/*
 * Login credentials plus access token; the inherited Action has no default, so callers set it.
 */
namespace Platform.Wpf.Chat.APIMessages.Requests
{
    public class LoginRequest : BasicResponse
    {
        public string AccessToken { get; set; }
        public string NickName { get; set; }
        public string Password { get; set; }
    }
}
