namespace DradaLix.Shared
{
    /// <summary>
    /// Size kind of a locate offer.
    /// </summary>
    public enum LocateOfferSize
    {
    }
}
