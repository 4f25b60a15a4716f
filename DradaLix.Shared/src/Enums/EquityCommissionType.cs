namespace DradaLix.Shared
{
    /// <summary>
    /// How an equity commission rate applies.
    /// </summary>
    public enum EquityCommissionType
    {
    }
}
