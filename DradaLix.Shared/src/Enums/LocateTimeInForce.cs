namespace DradaLix.Shared
{
    /// <summary>
    /// Time in force of a locate order.
    /// </summary>
    public enum LocateTimeInForce
    {
        Day
    }
}
