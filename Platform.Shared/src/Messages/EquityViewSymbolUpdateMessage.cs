namespace Platform.Shared.Messages
{
    /// <summary>
    /// Sent on the message bus when a row is picked in an equity grid, so that the widgets of the
    /// same link slot follow the symbol.
    /// </summary>
    public class EquityViewSymbolUpdateMessage
    {
        public EquityViewSymbolUpdateMessage(string symbol, int slotId, object sender)
        {
            Symbol = symbol;
            SlotId = slotId;
            Sender = sender;
        }

        public string Symbol { get; }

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
