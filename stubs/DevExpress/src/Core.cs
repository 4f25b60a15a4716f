// Stands in for DevExpress.Xpf.Core (DevExpress, not served on NuGet): the expander, the grid
// data-controller switch, the column chooser contracts and the tree/screen helpers the views call.

using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Collapsible section; the WPF expander with its IsExpanded.
    /// </summary>
    public class DXExpander : Expander
    {
    }

    /// <summary>
    /// Grid data controller settings.
    /// </summary>
    public static class DXGridDataController
    {
        /// <summary>
        /// Stored only: the stand-in grids do no cross-thread checks.
        /// </summary>
        public static bool DisableThreadingProblemsDetection { get; set; }
    }

    /// <summary>
    /// Builds the column chooser a grid view shows.
    /// </summary>
    public interface IColumnChooserFactory
    {
        IColumnChooser Create(Control owner);
    }

    /// <summary>
    /// A column chooser: lists the hidden columns.
    /// </summary>
    public interface IColumnChooser
    {
        void Show();
    }
}

namespace DevExpress.Xpf.Core.Native
{
    /// <summary>
    /// Walks up the element tree.
    /// </summary>
    public static class LayoutHelper
    {
        /// <summary>
        /// Visual parent where there is one, else the logical parent.
        /// </summary>
        public static DependencyObject GetParent(DependencyObject element, bool useLogicalTree = false)
        {
            if (element == null)
            {
                return null;
            }

            var visualParent = !useLogicalTree && (element is Visual || element is Visual3D)
                ? VisualTreeHelper.GetParent(element)
                : null;

            return visualParent ?? LogicalTreeHelper.GetParent(element);
        }

        /// <summary>
        /// The element itself or its nearest ancestor of type T.
        /// </summary>
        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            return FindLayoutOrVisualParentObject<T>(child, false);
        }

        public static T FindLayoutOrVisualParentObject<T>(DependencyObject child, bool useLogicalTree = false) where T : class
        {
            for (var current = child; current != null; current = GetParent(current, useLogicalTree))
            {
                if (current is T found)
                {
                    return found;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Screen geometry in device-independent units.
    /// </summary>
    public static class ScreenHelper
    {
        /// <summary>
        /// One rectangle: the virtual screen that spans every monitor.
        /// </summary>
        public static Rect[] GetScreenRects()
        {
            return new[]
            {
                new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                         SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight)
            };
        }
    }
}
