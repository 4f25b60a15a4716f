/*
 * Outer envelope of every incoming JSON message, with the payload under Response.
 */
namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class ResponseWraper<T>
    {
        public T Response { get; set; }
    }
}
