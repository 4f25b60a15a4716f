namespace DradaLix.Shared
{
    /// <summary>
    /// Side of a locate order.
    /// </summary>
    public enum LocateOrderSide
    {
    }
}
