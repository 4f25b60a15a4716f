namespace Platform.Shared.Enums
{
    /// <summary>
    /// The price a custom trading hotkey takes for its order.
    /// </summary>
    public enum PriceType
    {
        Default
    }
}
