/*
 * Reply to initialize, carrying the access token that is later sent with requests.
 */
namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class InitializeResponse : BasicResponse
    {
        public string AccessToken { get; set; }
    }
}
