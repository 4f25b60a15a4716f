using System;

namespace DradaLix.QuoteMedia.UniversalDataProvider
{
    /// <summary>
    /// A time of day that intraday bars are filtered by. The platform's request carries its filter
    /// times as DateTime; one left unset (DateTime.MinValue) becomes null, which means no filter.
    /// </summary>
    internal sealed class TimeOfDay
    {
        public TimeOfDay(int hours, int minutes)
        {
            Hours = hours;
            Minutes = minutes;
        }

        #region Properties

        public int Hours { get; }

        public int Minutes { get; }

        #endregion

        #region Operators

        public static implicit operator TimeOfDay(DateTime time)
        {
            return time == DateTime.MinValue ? null : new TimeOfDay(time.Hour, time.Minute);
        }

        #endregion
    }
}
