/*
 * Shows a labelled text row: a caption block and a value text block, each in a border with its own
 * background. Each of the four dependency properties has a change callback that hands the new
 * value to the matching CLR setter. Each setter writes the named element before storing the value,
 * so values from bindings, styles or code all reach the visible blocks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Platform.Wpf.Shared.Controls.DataRows;

public partial class DataRowTextfield
{
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string), typeof(DataRowTextfield),
        new PropertyMetadata(string.Empty, HeaderChanged));
    
    public static readonly DependencyProperty InputProperty = DependencyProperty.Register(nameof(Input), typeof(string), typeof(DataRowTextfield),
        new PropertyMetadata(string.Empty, InputChanged));
    
    public static readonly DependencyProperty CaptionBackgroundProperty = DependencyProperty.Register(nameof(CaptionBackground), typeof(Brush), typeof(DataRowTextfield),
        new PropertyMetadata(Brushes.Transparent, CaptionBackgroundChanged));

    public static readonly DependencyProperty ValueBackgroundProperty = DependencyProperty.Register(nameof(ValueBackground), typeof(Brush), typeof(DataRowTextfield),
        new PropertyMetadata(Brushes.Transparent, ValueBackgroundChanged));

    private static void HeaderChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is DataRowTextfield dataRowTextfield)
        {
            dataRowTextfield.Header = e.NewValue as string;
        }
    }

    /// <summary>
    /// A SetValue from a binding skips the Input setter, so this callback replays the value to
    /// update ValueBlock. The repeated SetValue carries an equal value and so raises no further
    /// callback.
    /// </summary>
    private static void InputChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is DataRowTextfield dataRowTextfield)
        {
            dataRowTextfield.Input = (string)e.NewValue;
        }
    }

    private static void CaptionBackgroundChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    { 
        if (dependencyObject is DataRowTextfield dataRowTextfield)
        {
            dataRowTextfield.CaptionBackground = (Brush)e.NewValue;
        }
    }
    
    private static void ValueBackgroundChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is DataRowTextfield dataRowTextfield)
        {
            dataRowTextfield.ValueBackground = (Brush)e.NewValue;
        }
    }
    
    public string Header
    {
        get => GetValue(HeaderProperty) as string;
        set
        {
            CaptionBlock.Text = value;
            SetValue(HeaderProperty, value);
        }
    }

    public string Input
    {
        get => (string) GetValue(InputProperty);
        set
        {
            // The block is written before the value is stored, so by the time SetValue triggers
            // the change callback the text is already current.
            ValueBlock.Text = value;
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
    
    /// <summary>
    /// InitializeComponent must run before any setter is used, because every setter writes a named
    /// element that is assigned only when the XAML loads.
    /// </summary>
    public DataRowTextfield()
    {
        InitializeComponent();
    }
}
