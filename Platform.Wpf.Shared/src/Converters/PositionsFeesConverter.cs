/*
 * Shows a position record's commission as currency, choosing the number of decimals by the
 * record's MarketType. As a MarkupExtension it can be used inline in XAML without a resource
 * entry.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using DradaLix.Platform.Unified.Enums;
using DradaLix.Platform.Unified.Models.Proxy;

namespace Platform.Wpf.Shared.Converters
{
    public class PositionsFeesConverter : MarkupExtension, IValueConverter
	{
		/// <summary>
		/// The fixed en-US culture makes the zero fallback read "$0" on any machine. The commission
		/// formats use the current culture instead.
		/// </summary>
		private static readonly CultureInfo CultureInfo = new CultureInfo("en-US");

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return 0.ToString("C0", CultureInfo);
			}

			// Any non-null value that is not a UnifiedPositionRecordProxy throws
			// InvalidCastException here.
			var proxyRecord = (UnifiedPositionRecordProxy)value;

			// MarketType is compared with enum names as strings. Stocks (two decimals) and
			// cryptocurrencies (six decimals) show the commission; any other market shows zero.
			if (proxyRecord.MarketType.Equals(UnifiedMarketType.Stocks.ToString()))
				return proxyRecord.Commission.ToString("C2") ?? "";
			 
			return proxyRecord.MarketType.Equals(UnifiedMarketType.Cryptocurrencies.ToString()) 
					? proxyRecord.Commission.ToString("C6") ?? "" 
					: 0.ToString("C0", CultureInfo);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}
}
