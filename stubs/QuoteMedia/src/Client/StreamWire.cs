// Part of the stand-in for the QuoteMedia streaming SDK: the stand-in's own wire format, shared with
// the feed stand-in (FeedServer). Every frame is one JSON text message with a "type" field:
// control frames are "auth", "subscribe", "unsubscribe" and "ack"; market data frames carry the
// message class name (Quote, Trade, PriceData, BookOrder, BookDelete, PurgeBook, MMQuote).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using QuoteMedia.Streamer.Message.Marketdata;

namespace QuoteMedia.Streamer.Client
{
    /// <summary>
    /// A control frame in either direction: the sid sent to be authorised, a subscription change
    /// with its id, or the feed's answer (Ok and Reason) to either.
    /// </summary>
    internal sealed class ControlFrame
    {
        public string Type { get; set; }
        public string Sid { get; set; }
        public int Id { get; set; }
        public string[] Symbols { get; set; }
        public MarketdataType[] Types { get; set; }
        public bool? Ok { get; set; }
        public string Reason { get; set; }
    }

    internal static class StreamWire
    {
        #region Fields

        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions(JsonSerializerDefaults.Web)
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new JsonStringEnumConverter() }
        };

        private static readonly Dictionary<string, Type> MessageTypes = new[]
            {
                typeof(Quote), typeof(Trade), typeof(PriceData),
                typeof(BookOrder), typeof(BookDelete), typeof(PurgeBook), typeof(MMQuote)
            }
            .ToDictionary(t => t.Name);

        #endregion

        #region Methods

        internal static string Write(ControlFrame frame)
        {
            return JsonSerializer.Serialize(frame, Options);
        }

        internal static string Write(MarketdataMessage message)
        {
            var node = JsonSerializer.SerializeToNode(message, message.GetType(), Options).AsObject();
            node["type"] = message.GetType().Name;
            return node.ToJsonString(Options);
        }

        /// <summary>
        /// Gives the frame's type and, for a market data frame, the message; control frames come
        /// back in control.
        /// </summary>
        internal static MarketdataMessage Read(string text, out ControlFrame control)
        {
            control = null;
            string type;
            using (var document = JsonDocument.Parse(text))
            {
                type = document.RootElement.GetProperty("type").GetString();
            }

            if (MessageTypes.TryGetValue(type, out var messageType))
            {
                return (MarketdataMessage)JsonSerializer.Deserialize(text, messageType, Options);
            }

            control = JsonSerializer.Deserialize<ControlFrame>(text, Options);
            return null;
        }

        #endregion
    }
}
