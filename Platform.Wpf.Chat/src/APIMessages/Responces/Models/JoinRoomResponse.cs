/*
 * Reply to join_room, holding the room's user names, its message history and a username field.
 */
using System.Collections.Generic;

namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class JoinRoomResponse : BasicResponse
    {
        public string username { get; set; }
        public List<string> users { get; set; }
        public List<Message> Messages { get; set; }
    }
}
