// Stand-in for the chat server: its users and rooms, read from chat.json.

using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ChatServer
{
    /// <summary>
    /// A chat user: a nick name with its password; moderators may kick other users.
    /// </summary>
    public sealed class ChatUser
    {
        public int Id { get; set; }
        public string NickName { get; set; }
        public string Password { get; set; }
        public bool IsModerator { get; set; }
    }

    /// <summary>
    /// A room as the file lists it.
    /// </summary>
    public sealed class ChatRoom
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The server's users and rooms.
    /// </summary>
    public sealed class ChatFile
    {
        public List<ChatUser> Users { get; set; } = new List<ChatUser>();
        public List<ChatRoom> Rooms { get; set; } = new List<ChatRoom>();

        public static ChatFile Load(string path)
        {
            return JsonConvert.DeserializeObject<ChatFile>(File.ReadAllText(path));
        }
    }
}
