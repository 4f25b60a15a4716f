namespace Platform.ViewModels.Chart.Enums
{
    /// <summary>
    /// A trading session of the day; Undefined is no session and is not offered for choice.
    /// </summary>
    public enum MarketSession
    {
        Undefined,
        PreMarket,
        Regular,
        PostMarket
    }
}
