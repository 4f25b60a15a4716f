// Stand-in for the chat server (the chat's web socket server and its file upload endpoint). It listens
// on 127.0.0.1 at the port given as its first argument and answers the chat's actions (login, join_room,
// new_message, kick_user) and uploads at /api/service/upload from its own state: users and rooms from
// chat.json (or the file given as the second argument), messages and files kept in memory.

using System;
using System.IO;

namespace ChatServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: ChatServer <port> [chat.json]");
                return 2;
            }

            var chatFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "chat.json");
            using (var server = new ChatServerHost(chatFile, port))
            {
                Console.WriteLine($"Chat server stand-in on {server.ConnectionString}, uploads at {server.UploadUrl}, users and rooms from {chatFile}. Ctrl+C stops it.");
                server.Stopping.WaitHandle.WaitOne();
            }

            return 0;
        }
    }
}
