/*
 * One chat message as carried in join_room history and new_message replies: message, room and user
 * ids, the sender's NickName, Instance, Sent and Type.
 */
namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class Message
    {
        public int Id { get; set; }
        public int RoomId { get; set; }
        public int UserId { get; set; }
        public string NickName { get; set; }
        public string Instance { get; set; }
        public string Sent { get; set; }
        public int Type { get; set; }
    }
}
