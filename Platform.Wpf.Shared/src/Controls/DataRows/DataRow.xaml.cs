/*
 * A user control showing a caption beside a text value, with the value's brush and an optional
 * "unlimited" mode exposed as bindable dependency properties. When that mode is on, each change of
 * Value is checked, and a numeric -1 is rewritten to the text "Unlimited".
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;
using System.Windows;
using DradaLix.Platform.Extensions;
using DradaLix.Shared.Utils;
using System.Windows.Controls;
using ReactiveUI;

namespace Platform.Wpf.Shared.Controls.DataRows
{
	public partial class DataRow
		: UserControl
	{
		public DataRow()
		{
			InitializeComponent();

			// WhenAnyValue fires once for the current Value on subscription and then on each
			// change. At construction UseUnlimitValue still holds its default false, so nothing is
			// rewritten. Turning the mode on later does not convert a -1 that is already present.
			this.WhenAnyValue(x => x.Value)
				.Subscribe(value =>
				{
					// Null and false both leave the value untouched.
					if (!UseUnlimitValue.HasValue || !UseUnlimitValue.Value)
						return;

					double doubleValue;

					// Skipping "Unlimited" keeps the rewrite below from looping back into this
					// handler. Currency styles with the current culture accept currency symbols
					// and parentheses, so "(1)" parses as -1.
					if (string.IsNullOrWhiteSpace(value) || 
					    string.Equals("Unlimited", value) || 
					    !double.TryParse(value, NumberStyles.Currency, null, out doubleValue))
						return;
					
					// SetCurrentValue changes the shown value while keeping any binding on Value
					// in place.
					if (doubleValue.Equal(-1))
						SetCurrentValue(ValueProperty, "Unlimited");
				});
		}
		#region Dependency properties
		public static readonly DependencyProperty CaptionProperty =
			DependencyProperty.Register("Caption", typeof(string), typeof(DataRow), new PropertyMetadata(string.Empty));

		[Bindable(true)]
		public string Caption
		{
			get { return GetValue(CaptionProperty) as string; }
			set { SetValue(CaptionProperty, value); }
		}

		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(string), typeof(DataRow), new PropertyMetadata(string.Empty));

		[Bindable(true)]
		public string Value
		{
			get { return GetValue(ValueProperty) as string; }
			set { SetValue(ValueProperty, value); }
		}

		public static readonly DependencyProperty ValueForegroundProperty =
			DependencyProperty.Register("ValueForeground", typeof(Brush), typeof(DataRow), new PropertyMetadata(Brushes.White));

		[Bindable(true)]
		public Brush ValueForeground
		{
			get { return GetValue(ValueForegroundProperty) as Brush; }
			set { SetValue(ValueForegroundProperty, value); }
		}

		public static readonly DependencyProperty UseUnlimitValueProperty =
			DependencyProperty.Register("UseUnlimitValue", typeof(bool?), typeof(DataRow), new PropertyMetadata(false));

		[Bindable(true)]
		public bool? UseUnlimitValue
		{
			get { return GetValue(UseUnlimitValueProperty) as bool?; }
			set { SetValue(UseUnlimitValueProperty, value); }
		}

		#endregion
	}
}
