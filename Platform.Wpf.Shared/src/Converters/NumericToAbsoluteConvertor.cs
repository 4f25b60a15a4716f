/*
 * Formats a bound double, decimal or int as its absolute value with a leading dollar sign, e.g.
 * -12.5 as a double gives "$12.50".
 */
using System;
using System.Windows.Data;

namespace Platform.Wpf.Shared.Converters
{
    public class NumericToAbsoluteConvertor : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Other types, null included, return the number 0 rather than a string.
			if (!(value is double || value is int || value is decimal))
				return 0;
				
			if (value is double v1)
				return "$" + Math.Abs(v1).ToString("F2");
				
			// Decimals keep six places, e.g. -0.5m gives "$0.500000"; ints get no decimals.
			if (value is decimal v2)
				return "$" + Math.Abs(v2).ToString("F6");
				
			if (value is int v3)
				return "$" + Math.Abs(v3).ToString();
				
			return string.Format("${0}", 0);
		}
		
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Conversion back not supported
			return new NotImplementedException();
		}
	}
}
