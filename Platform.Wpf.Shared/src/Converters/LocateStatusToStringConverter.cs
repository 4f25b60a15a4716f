/*
 * Turns a LocateStatus into a short lowercase phrase for display. Each of the six quote and order
 * states has its own phrase, and any other status gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DradaLix.Shared;

namespace Platform.Wpf.Shared.Converters
{
    public class LocateStatusToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a LocateStatus value; null throws NullReferenceException and
            // other types throw InvalidCastException.
            switch ((LocateStatus)value)
            {
                case LocateStatus.QuoteSent:
                    // Sent states read as in progress ("sending ..."), and the remaining states
                    // read as outcomes.
                    return "sending quote";
                case LocateStatus.QuoteAccepted:
                    return "quote accepted";
                case LocateStatus.QuoteRejected:
                    return "quote rejected";
                case LocateStatus.OrderSent:
                    return "sending order";
                case LocateStatus.OrderFilled:
                    return "order filled";
                case LocateStatus.OrderRejected:
                    return "order rejected";
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new NotImplementedException();
        }
    }
}
