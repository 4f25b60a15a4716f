/*
 * Carries the Action string that tells which kind a server message is.
 */
namespace Platform.Wpf.Chat.APIMessages
{
    public class BasicResponse
    {
        public string Action { get; set; }
    }
}
