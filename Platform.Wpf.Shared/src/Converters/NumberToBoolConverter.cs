/*
 * Maps the sign of a bound number to a bool: a positive double or decimal gives true, and a
 * negative one gives false.
 */
using System;
using System.Windows.Data;

namespace Platform.Wpf.Shared.Converters
{
    public class NumberToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			switch (value)
			{
				case null:
					return null;
				// Zero breaks out of the switch, as do int and every other type, so each ends at
				// the null return below.
				case double d:
				{
					if (d > 0)
						return true;
					else if (d < 0)
						return false;
					break;
				}
				case decimal dec:
				{
					if (dec > 0)
						return true;
					else if (dec < 0)
						return false;
					break;
				}
			}

			//illegal value
			return null;
		}
			
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Conversion back not supported
			return new NotImplementedException();
		}
	}
}
