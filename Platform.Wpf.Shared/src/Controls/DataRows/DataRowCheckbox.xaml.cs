/*
 * Displays a captioned row whose value is a checkbox, with separate backgrounds for the caption
 * and value areas. Each of the four dependency properties has a CLR setter that writes the value
 * into its named element and then into the property store. Its change callback sends values that
 * arrive through bindings, styles or SetValue back through that setter. Storing an equal value
 * again raises no further change, so the round trip ends after one pass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Platform.Wpf.Shared.Controls.DataRows
{
    /// <summary>
    /// Interaction logic for DataRowCheckbox.xaml
    /// </summary>
    public partial class DataRowCheckbox
    {
        #region Properties

        public string Header
        {
            // A stored null is returned as null here rather than being replaced by the
            // empty-string default.
            get => GetValue(HeaderProperty) as string;
            set
            {
                CaptionBlock.Text = value;
                SetValue(HeaderProperty, value);
            }
        }

        public bool Input
        {
            // Unboxing cannot meet null because the property is registered as bool with a false
            // default.
            get => (bool)GetValue(InputProperty);
            set
            {
                ValueBlock.IsChecked = value;
                SetValue(InputProperty, value);
            }
        }

        public Brush CaptionBackground
        {
            get => (Brush)GetValue(CaptionBackgroundProperty);
            set
            {
                CaptionBorder.Background = value;
                SetValue(CaptionBackgroundProperty, value);
            }
        }

        public Brush ValueBackground
        {
            get => (Brush)GetValue(ValueBackgroundProperty);
            set
            {
                ValueBorder.Background = value;
                SetValue(ValueBackgroundProperty, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The setters dereference CaptionBlock, ValueBlock and both borders, which exist only
        /// after InitializeComponent has loaded the markup.
        /// </summary>
        public DataRowCheckbox()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region Dependency Changed

        /// <summary>
        /// Bindings and styles write the property store directly and skip the Header setter, so
        /// this callback is what copies the new text into CaptionBlock.
        /// </summary>
        private static void HeaderChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            if (dependencyObject is DataRowCheckbox row)
            {
                row.Header = eventArgs.NewValue as string;
            }
        }

        private static void InputChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            if (dependencyObject is DataRowCheckbox row)
            {
                // For example, a binding sets Input to true: this calls the setter, IsChecked
                // becomes true, and SetValue(true) changes nothing, so InputChanged does not run
                // again.
                row.Input = (bool)eventArgs.NewValue;
            }
        }

        private static void CaptionBackgroundChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            if (dependencyObject is DataRowCheckbox row)
            {
                row.CaptionBackground = (Brush)eventArgs.NewValue;
            }
        }

        private static void ValueBackgroundChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            if (dependencyObject is DataRowCheckbox row)
            {
                row.ValueBackground = (Brush)eventArgs.NewValue;
            }
        }

        #endregion

        #endregion

        #region Dependencies

        /// <summary>
        /// Change callbacks do not run for registered defaults, so the empty header, false input
        /// and transparent brushes reach the elements only once a value is first set.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header),
            typeof(string),
            typeof(DataRowCheckbox),
            new PropertyMetadata(string.Empty, HeaderChanged));

        public static readonly DependencyProperty InputProperty = DependencyProperty.Register(
            nameof(Input),
            typeof(bool),
            typeof(DataRowCheckbox),
            new PropertyMetadata(false, InputChanged));
        
        public static readonly DependencyProperty CaptionBackgroundProperty = DependencyProperty.Register(
            nameof(CaptionBackground),
            typeof(Brush),
            typeof(DataRowCheckbox),
            new PropertyMetadata(Brushes.Transparent, CaptionBackgroundChanged));

        public static readonly DependencyProperty ValueBackgroundProperty = DependencyProperty.Register(
            nameof(ValueBackground),
            typeof(Brush),
            typeof(DataRowCheckbox),
            new PropertyMetadata(Brushes.Transparent, ValueBackgroundChanged));

        #endregion
    }
}
