using System;
using System.IO;
using DradaLix.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DradaLix.Shared.MessageProcessing
{
    /// <summary>
    /// Turns a message into JSON and back, with the settings every packet uses.
    /// </summary>
    public static class MessageSerializer
    {
        #region Properties

        private static JsonSerializer Serializer { get; } = JsonSerializer.Create(new JsonSerializerSettings
        {
            // Some messages keep their default constructor private.
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            // Collections are replaced, not appended to the lists a constructor creates.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            FloatParseHandling = FloatParseHandling.Decimal
        });

        #endregion

        #region Methods

        /// <summary>
        /// Reads numbers as decimals and dates as text, so neither loses anything before the
        /// message's own property types convert them.
        /// </summary>
        public static JObject Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)))
            {
                reader.FloatParseHandling = FloatParseHandling.Decimal;
                reader.DateParseHandling = DateParseHandling.None;
                return JObject.Load(reader);
            }
        }

        public static JObject ToJson(BaseMessage message)
        {
            return JObject.FromObject(message, Serializer);
        }

        public static BaseMessage FromJson(JToken json, Type messageType)
        {
            return (BaseMessage)json.ToObject(messageType, Serializer);
        }

        #endregion
    }
}
