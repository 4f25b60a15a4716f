// Stands in for DevExpress.Xpf.Editors (DevExpress, not served on NuGet): text and spin editors
// over the WPF TextBox, the colour editor and the flyout, as far as the views set and read them.

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    #region Text editors

    /// <summary>
    /// Text box whose value is EditValue; the text shows EditValue, through CustomDisplayText
    /// when a handler formats it.
    /// </summary>
    public class TextEdit : TextBox
    {
        #region Fields

        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(TextEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                          (d, e) => ((TextEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));

        private bool _isSyncingText;

        #endregion

        #region Events

        public event EditValueChangedEventHandler EditValueChanged;

        public event CustomDisplayTextEventHandler CustomDisplayText;

        #endregion

        #region Properties

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        #endregion

        #region Protected Functions

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            if (!_isSyncingText)
            {
                var args = new CustomDisplayTextEventArgs(newValue, Convert.ToString(newValue, CultureInfo.CurrentCulture));
                CustomDisplayText?.Invoke(this, args);

                _isSyncingText = true;
                Text = args.DisplayText;
                _isSyncingText = false;
            }

            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }

        /// <summary>
        /// The edit value typed text stands for; the text itself for a plain text editor.
        /// </summary>
        protected virtual object ParseEditValue(string text)
        {
            return text;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (!_isSyncingText)
            {
                _isSyncingText = true;
                EditValue = ParseEditValue(Text);
                _isSyncingText = false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Numeric editor: Value is the decimal behind EditValue, kept at or below MaxValue.
    /// </summary>
    public class SpinEdit : TextEdit
    {
        #region Fields

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(decimal), typeof(SpinEdit),
            new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                          (d, e) => ((SpinEdit)d).OnValueChanged((decimal)e.NewValue),
                                          (d, value) => ((SpinEdit)d).Clamp((decimal)value)));

        #endregion

        #region CTOR

        /// <summary>
        /// A numeric EditValue is held as a decimal, as handlers cast it.
        /// </summary>
        static SpinEdit()
        {
            EditValueProperty.OverrideMetadata(typeof(SpinEdit), new FrameworkPropertyMetadata(
                null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null,
                (d, value) => TryGetDecimal(value, out var number) ? number : value));
        }

        #endregion

        #region Properties

        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public decimal? MaxValue { get; set; }

        public decimal Increment { get; set; } = 1m;

        #endregion

        #region Protected Functions

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (TryGetDecimal(newValue, out var value) && value != Value)
            {
                Value = value;

                // A value clamped to MaxValue has already replaced this edit value.
                if (!Equals(EditValue, newValue))
                {
                    return;
                }
            }

            base.OnEditValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// Text that is not a number leaves the value as it was.
        /// </summary>
        protected override object ParseEditValue(string text)
        {
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var value) ? value : EditValue;
        }

        #endregion

        #region Private Functions

        private static bool TryGetDecimal(object editValue, out decimal value)
        {
            value = 0m;

            try
            {
                if (editValue is string text)
                {
                    return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
                }

                if (editValue is IConvertible)
                {
                    value = Convert.ToDecimal(editValue, CultureInfo.CurrentCulture);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// EditValue follows Value unless it already holds the same number.
        /// </summary>
        private void OnValueChanged(decimal value)
        {
            if (!(EditValue is decimal current) || current != value)
            {
                EditValue = value;
            }
        }

        private decimal Clamp(decimal value)
        {
            return MaxValue.HasValue && value > MaxValue.Value ? MaxValue.Value : value;
        }

        #endregion
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    /// <summary>
    /// Lets the handler replace the text shown for EditValue: it sets DisplayText and Handled.
    /// </summary>
    public class CustomDisplayTextEventArgs : RoutedEventArgs
    {
        private readonly string _defaultText;

        private string _displayText;

        public CustomDisplayTextEventArgs(object editValue, string displayText)
        {
            EditValue = editValue;
            _defaultText = displayText;
            _displayText = displayText;
        }

        public object EditValue { get; }

        public string DisplayText
        {
            get => Handled ? _displayText : _defaultText;
            set => _displayText = value;
        }
    }

    #endregion

    #region Colour editor

    /// <summary>
    /// Colour picker; ColorChanged follows each change of Color.
    /// </summary>
    public class PopupColorEdit : Control
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            nameof(Color), typeof(Color), typeof(PopupColorEdit),
            new FrameworkPropertyMetadata(Colors.Transparent, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                          (d, e) => ((PopupColorEdit)d).RaiseEvent(new RoutedEventArgs(ColorChangedEvent, d))));

        public static readonly RoutedEvent ColorChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ColorChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupColorEdit));

        public event RoutedEventHandler ColorChanged
        {
            add => AddHandler(ColorChangedEvent, value);
            remove => RemoveHandler(ColorChangedEvent, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }

    #endregion
}

namespace DevExpress.Xpf.Editors.Flyout
{
    /// <summary>
    /// Pop-up content placed beside PlacementTarget while IsOpen.
    /// </summary>
    public class FlyoutControl : Popup
    {
    }
}
