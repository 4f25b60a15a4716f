// Part of the stand-in for the QuoteMedia feed's servers: its accounts and sign-in sessions.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace QuoteMedia.Feed
{
    /// <summary>
    /// One account of the users file. Products is left out of the shipped file, so every user gets
    /// the trial product; a test's own users file may name others.
    /// </summary>
    public sealed class FeedUser
    {
        [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
        public int WmId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string[] Products { get; set; }
    }

    internal sealed class UserStore
    {
        #region Fields

        internal const string TrialProduct = "QUOTESTREAM_CONNECT_TRIAL_30";

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        private readonly FeedUser[] _users;
        private readonly ConcurrentDictionary<string, FeedUser> _sessions = new ConcurrentDictionary<string, FeedUser>();

        #endregion

        internal UserStore(string usersFile)
        {
            _users = JsonSerializer.Deserialize<FeedUser[]>(File.ReadAllText(usersFile), Options);
        }

        #region Methods

        /// <summary>
        /// Gives a new sid when webmaster, user name and password match an account, else null.
        /// </summary>
        internal string SignIn(int wmId, string username, string password)
        {
            var user = _users.FirstOrDefault(u => u.WmId == wmId && u.Username == username && u.Password == password);
            if (user == null)
            {
                return null;
            }

            var sid = Guid.NewGuid().ToString("N");
            _sessions[sid] = user;
            return sid;
        }

        internal FeedUser FindSession(string sid)
        {
            return sid != null && _sessions.TryGetValue(sid, out var user) ? user : null;
        }

        internal static string[] ProductsOf(FeedUser user)
        {
            return user.Products ?? new[] { TrialProduct };
        }

        #endregion
    }
}
