namespace DradaLix.Shared
{
    /// <summary>
    /// Book side of an equity level.
    /// </summary>
    public enum EquityLevelDataSide
    {
        Bid,
        Ask
    }
}
