/*
 * Shows a labelled row whose value is a list of strings, plus an edit button that runs an action
 * supplied by the caller. As in the sibling rows, each property-changed callback feeds the new
 * value back through its CLR setter. The setter writes the visible element and then stores the
 * value, so binding updates and direct assignments take the same path. The list appears as a
 * comma-joined line while it is short, and as a bare count once it grows past a fixed limit.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Platform.Wpf.Shared.Controls.DataRows;

public partial class DataRowStocks
{
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string), typeof(DataRowStocks),
        new PropertyMetadata(string.Empty, HeaderChanged));
    
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(ObservableCollection<string>), typeof(DataRowStocks), new PropertyMetadata(new ObservableCollection<string>(), ValueChanged));

    public static readonly DependencyProperty CaptionBackgroundProperty = DependencyProperty.Register(nameof(CaptionBackground), typeof(Brush), typeof(DataRowStocks),
        new PropertyMetadata(Brushes.Transparent, CaptionBackgroundChanged));
    
    public static readonly DependencyProperty ValueBackgroundProperty = DependencyProperty.Register(nameof(ValueBackground), typeof(Brush), typeof(DataRowStocks),
        new PropertyMetadata(Brushes.Transparent, ValueBackgroundChanged));   
    
    /// <summary>
    /// This is the largest list shown item by item; longer lists collapse to their count.
    /// </summary>
    private const int VisibleStocksCount = 3;
    private const string Separator = ",";

    public DataRowStocks()
    {
        InitializeComponent();
    }

    private static void HeaderChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is DataRowStocks dataRowTextfield)
        {
            dataRowTextfield.Header = e.NewValue as string;
        }
    }

    /// <summary>
    /// Routes collections set by a binding through the Value setter so the text block is
    /// recomputed.
    /// </summary>
    private static void ValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is DataRowStocks dataRowTextfield)
        {
            dataRowTextfield.Value = (ObservableCollection<string>)e.NewValue;
        }
    }
    
    private static void CaptionBackgroundChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is DataRowStocks dataRowTextfield)
        {
            dataRowTextfield.CaptionBackground = (Brush)e.NewValue;
        }
    }
    
    private static void ValueBackgroundChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is DataRowStocks dataRowTextfield)
        {
            dataRowTextfield.ValueBackground = (Brush)e.NewValue;
        }
    }
    
    public string Header
    {
        get => GetValue(HeaderProperty) as string;
        set
        {
            HeaderBlock.Text = value;
            SetValue(HeaderProperty, value);
        }
    }

    public ObservableCollection<string> Value
    {
        get => (ObservableCollection<string>) GetValue(ValueProperty);
        set
        {
            // A null collection is ignored, which leaves the previous text in place.
            if (value == null) return;
            // Three or fewer items are joined, so {"AAA","BB"} gives AAA,BB. Four or more show
            // only the count, so five items display 5. An empty list yields an empty string.
            ValueBlock.Text = value.Count > VisibleStocksCount ? value.Count.ToString() : string.Join(Separator, value);
            SetValue(ValueProperty, value);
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
    /// This holds a plain delegate rather than a command. It has no registered default, so it stays
    /// null until set.
    /// </summary>
    public static readonly DependencyProperty OnClickProperty =
        DependencyProperty.Register(nameof(OnClick), typeof(Action), typeof(DataRowStocks));

    public Action OnClick
    {
        get => (Action) GetValue(OnClickProperty);
        set => SetValue(OnClickProperty, value);
    }
    
    /// <summary>
    /// Does nothing when no action has been assigned.
    /// </summary>
    private void EditButtonOnClick(object sender, RoutedEventArgs e)
    {
        OnClick?.Invoke();
    }
}
