namespace DradaLix.Shared
{
    /// <summary>
    /// Side of an equity order.
    /// </summary>
    public enum EquityOrderSide
    {
        None,
        Buy,
        Sell,
        SellShort,
        SellPlus
    }
}
