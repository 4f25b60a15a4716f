// Stands in for DevExpress.Xpf.Bars (DevExpress, not served on NuGet): the bar manager, bars,
// bar container, dock info and button items the views declare in XAML.

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    /// <summary>
    /// Hosts its content and owns the bars and bar items declared on it.
    /// </summary>
    public class BarManager : ContentControl
    {
        public ObservableCollection<Bar> Bars { get; } = new ObservableCollection<Bar>();

        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();

        public bool CreateStandardLayout { get; set; }
    }

    /// <summary>
    /// A tool bar: its items are bar items, ItemLinks refer to items of the manager by name.
    /// </summary>
    public class Bar : ItemsControl
    {
        public object Caption { get; set; }

        public bool UseWholeRow { get; set; }

        public bool AllowCustomizationMenu { get; set; } = true;

        public bool AllowHide { get; set; } = true;

        public bool AllowQuickCustomization { get; set; } = true;

        public bool IsStatusBar { get; set; }

        public BarDockInfo DockInfo { get; set; } = new BarDockInfo();

        public ObservableCollection<BarItemLink> ItemLinks { get; } = new ObservableCollection<BarItemLink>();
    }

    /// <summary>
    /// Area of the window that holds bars.
    /// </summary>
    public class BarContainerControl : ContentControl
    {
    }

    public enum BarContainerType
    {
        None,
        Top,
        Bottom,
        Left,
        Right,
        Floating
    }

    /// <summary>
    /// Where a bar docks.
    /// </summary>
    public class BarDockInfo
    {
        public BarContainerType ContainerType { get; set; }
    }

    /// <summary>
    /// A command item of a bar; nothing is drawn in the stand-in, so nothing raises ItemClick.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public abstract class BarItem : FrameworkContentElement
    {
        public object Content { get; set; }

        public event ItemClickEventHandler ItemClick;
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>
    /// Places the manager's item named BarItemName on a bar.
    /// </summary>
    public abstract class BarItemLink : FrameworkContentElement
    {
        public string BarItemName { get; set; }
    }

    public class BarButtonItemLink : BarItemLink
    {
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
    }
}
