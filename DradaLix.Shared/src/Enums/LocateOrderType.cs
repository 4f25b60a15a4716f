namespace DradaLix.Shared
{
    /// <summary>
    /// Type of a locate order.
    /// </summary>
    public enum LocateOrderType
    {
        Immediate
    }
}
