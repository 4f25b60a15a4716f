/*
 * Model holding a single Token string and no other fields.
 */
namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class LoginModel
    {
        public string Token { get; set; }
    }
}
