namespace DradaLix.Shared
{
    /// <summary>
    /// Candle size of a crypto historical data request: one member for each time frame of the
    /// chart, named as the chart's period.
    /// </summary>
    public enum CryptoCandleTimeFrame
    {
        OneMinute,
        TwoMinutes,
        FiveMinutes,
        FifteenMinutes,
        ThirtyMinutes,
        OneHour,
        OneDay,
        OneWeek,
        OneMonth
    }
}
