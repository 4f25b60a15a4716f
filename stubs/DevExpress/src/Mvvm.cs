// Stands in for DevExpress.Mvvm (DevExpress, not served on NuGet): the notification service
// the shell declares as a behaviour, its notifications, the behaviours collection and the
// visual-tree helper. It shows no toasts: the stand-in has no notification window.

using System.Threading.Tasks;

using System.Collections.ObjectModel;
using System.Windows;

using System.Collections.Generic;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Mvvm
{
    public enum NotificationResult
    {
        Dropped
    }

    /// <summary>
    /// A notification that can be shown.
    /// </summary>
    public interface INotification
    {
        Task<NotificationResult> ShowAsync();
    }
}

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// Extensions of POCO view models; imported by a service, none is used.
    /// </summary>
    public static class POCOViewModelExtensions
    {
    }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>
    /// Something attached to an element through Interaction.Behaviors.
    /// </summary>
    public abstract class Behavior : DependencyObject
    {
        public DependencyObject AssociatedObject { get; internal set; }
    }

    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        private readonly DependencyObject _owner;

        public BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            item.AssociatedObject = _owner;
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// The attached Behaviors collection.
    /// </summary>
    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "Behaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            if (!(element.GetValue(BehaviorsProperty) is BehaviorCollection behaviors))
            {
                behaviors = new BehaviorCollection(element);
                element.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Creates toast notifications, predefined (caption and text lines) or custom (a view model).
    /// </summary>
    public class NotificationService : Behavior
    {
        public INotification CreatePredefinedNotification(string text1, string text2, string text3, ImageSource image = null)
        {
            return new Notification();
        }

        public INotification CreateCustomNotification(object viewModel)
        {
            return new Notification();
        }

        /// <summary>
        /// With no toast window to show it in, a notification reports Dropped.
        /// </summary>
        private class Notification : INotification
        {
            public Task<NotificationResult> ShowAsync()
            {
                return Task.FromResult(NotificationResult.Dropped);
            }
        }
    }

    /// <summary>
    /// Walks the element tree.
    /// </summary>
    public static class LayoutTreeHelper
    {
        /// <summary>
        /// The ancestors of the element, nearest first, up to (not including) stopNode.
        /// </summary>
        public static IEnumerable<DependencyObject> GetVisualParents(DependencyObject child, DependencyObject stopNode = null)
        {
            for (var parent = LayoutHelper.GetParent(child); parent != null && parent != stopNode; parent = LayoutHelper.GetParent(parent))
            {
                yield return parent;
            }
        }
    }
}
