/*
 * A room as listed in the login reply, given by display name and Id.
 */
namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class Room
    {
        public string Name { get; set; }
        public int Id { get; set; }
    }
}
