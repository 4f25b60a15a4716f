/*
 * Reply to login, listing the rooms as name and Id pairs.
 */
using System.Collections.Generic;

namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class LoginResponse
    {
        public List<Room> Rooms { get; set; }
    }
}
