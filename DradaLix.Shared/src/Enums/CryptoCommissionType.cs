namespace DradaLix.Shared
{
    /// <summary>
    /// How a crypto or futures commission rate applies.
    /// </summary>
    public enum CryptoCommissionType
    {
    }
}
