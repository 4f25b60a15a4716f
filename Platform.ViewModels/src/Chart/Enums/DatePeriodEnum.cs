namespace Platform.ViewModels.Chart.Enums
{
    /// <summary>
    /// The time frame of a chart: the length of one bar.
    /// </summary>
    public enum DatePeriodEnum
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
