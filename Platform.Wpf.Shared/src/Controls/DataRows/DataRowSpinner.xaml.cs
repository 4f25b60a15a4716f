/*
 * Shows one labelled numeric row: a caption text block and a value editor, each inside its own
 * border. Each of the four dependency properties has a change callback that passes the new value
 * back through the matching CLR setter. That way values set by bindings or styles reach the named
 * elements the same way as direct assignments. Header and both brushes are copied onto their
 * elements before being stored, while Input is only stored. The editor's display text comes from a
 * handler that shows -1 as a word instead of a number.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DradaLix.Platform.Extensions;
using DradaLix.Shared.Utils;

namespace Platform.Wpf.Shared.Controls.DataRows;

public partial class DataRowSpinner
{
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string), typeof(DataRowSpinner),
        new PropertyMetadata(string.Empty, HeaderChanged));
    
    public static readonly DependencyProperty InputProperty = DependencyProperty.Register(nameof(Input), typeof(double), typeof(DataRowSpinner),
        new PropertyMetadata(0.0, InputChanged));
    
    public static readonly DependencyProperty CaptionBackgroundProperty = DependencyProperty.Register(nameof(CaptionBackground), typeof(Brush), typeof(DataRowSpinner),
        new PropertyMetadata(Brushes.Transparent, CaptionBackgroundChanged));
    
    public static readonly DependencyProperty ValueBackgroundProperty = DependencyProperty.Register(nameof(ValueBackground), typeof(Brush), typeof(DataRowSpinner),
        new PropertyMetadata(Brushes.Transparent, ValueBackgroundChanged));
    
    /// <summary>
    /// Bindings call SetValue directly and skip the CLR setter, so this callback replays the value
    /// through Header to keep CaptionBlock in step. Setting an equal value again raises no second
    /// change, so the round trip stops after one pass.
    /// </summary>
    private static void HeaderChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
    {
        if (dependencyObject is DataRowSpinner dataRowSpinner)
        {
            dataRowSpinner.Header = eventArgs.NewValue as string;
        }
    }
    
    private static void InputChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
    {
        if (dependencyObject is DataRowSpinner dataRowSpinner)
        {
            dataRowSpinner.Input = (double) eventArgs.NewValue;
        }
    }
       
    private static void CaptionBackgroundChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
    {
        if (dependencyObject is DataRowSpinner dataRowSpinner)
        {
            dataRowSpinner.CaptionBackground = (Brush) eventArgs.NewValue;
        }
    }
    
    private static void ValueBackgroundChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
    {
        if (dependencyObject is DataRowSpinner dataRowSpinner)
        {
            dataRowSpinner.ValueBackground = (Brush) eventArgs.NewValue;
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

    /// <summary>
    /// Unlike the other properties, this setter updates no named element; it only stores the value.
    /// </summary>
    public double Input
    {
        get => (double) GetValue(InputProperty);
        set => SetValue(InputProperty, value);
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
    /// InitializeComponent must run before any setter is used, because the setters write named
    /// elements that are assigned only when the XAML loads.
    /// </summary>
    public DataRowSpinner()
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// The handler assumes EditValue is boxed as a decimal; any other type makes the cast throw. A
    /// value of -1 displays as Unlimited, and other values use the invariant culture, so 2.5 shows
    /// as 2.5 even under a culture that writes 2,5. Setting Handled makes the editor use this text.
    /// </summary>
    private void ValueBlockOnCustomDisplayText(object sender, CustomDisplayTextEventArgs eventArgs)
    {
        var value = Convert.ToDouble((decimal) eventArgs.EditValue);
        eventArgs.DisplayText = value.Equal(-1) ? "Unlimited" : value.ToString(CultureInfo.InvariantCulture);
        eventArgs.Handled = true;
    }
}
