/*
 * Request body whose Action defaults to initialize; it carries nothing else.
 */
namespace Platform.Wpf.Chat.APIMessages.Requests
{
    public class InitializeRequest
    {
        public string Action { get; set; } = "initialize";
    }
}
