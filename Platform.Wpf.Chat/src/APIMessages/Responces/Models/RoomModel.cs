/*
 * Client-side room state bound to the UI. Name and Id are copied from a Room, and the observable
 * message and user lists are refilled by join_room replies and extended by new_message replies.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ReactiveUI;

namespace Platform.Wpf.Chat.APIMessages.Responces.Models
{
    public class RoomModel:ReactiveObject
    {
        public ObservableCollection<Message> Messages { get; set; } = new ObservableCollection<Message>();
        public ObservableCollection<string> Users { get; set; } = new ObservableCollection<string>();
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
