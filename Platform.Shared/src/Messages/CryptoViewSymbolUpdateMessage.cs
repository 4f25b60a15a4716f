namespace Platform.Shared.Messages
{
    /// <summary>
    /// Sent on the message bus when a row is picked in a crypto grid, so that the widgets of the
    /// same link slot follow the symbol on its exchange.
    /// </summary>
    public class CryptoViewSymbolUpdateMessage
    {
        public CryptoViewSymbolUpdateMessage(string symbol, string exchange, int slotId, object sender)
        {
            Symbol = symbol;
            Exchange = exchange;
            SlotId = slotId;
            Sender = sender;
        }

        public string Symbol { get; }

        public string Exchange { get; }

        /// <summary>
        /// The link slot of the sending widget.
        /// </summary>
        public int SlotId { get; }

        /// <summary>
        /// The sending view model.
        /// </summary>
        public object Sender { get; }
    }
}
