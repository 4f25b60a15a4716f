using DradaLix.Shared;

namespace Platform.Shared.Messages
{
    /// <summary>
    /// Asks for the fast order pop-up over a Level2 row: the row's position in its side of the
    /// book and the order side (a bid row buys, an ask row sells).
    /// </summary>
    public class FastOrderArgs
    {
        public int Index { get; set; }

        public EquityOrderSide Side { get; set; }
    }
}
