namespace DradaLix.Shared
{
    /// <summary>
    /// Time in force of an equity order.
    /// </summary>
    public enum EquityTimeInForce
    {
        Day,
        Gtc
    }
}
