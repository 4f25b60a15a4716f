// Stands in for ReactiveUI.DependencyObjectObservableForProperty of the ReactiveUI.WPF package:
// WhenAnyValue on a dependency property follows its changes (the platform-neutral fallback gives
// only the first value).
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// Observes a property of a DependencyObject that has a public static "NameProperty" field.
    /// </summary>
    public class DependencyObjectObservableForProperty : ICreatesObservableForProperty
    {
        public int GetAffinityForObject(Type type, string propertyName, bool beforeChanged = false)
        {
            // Before-change notification is not offered by dependency properties.
            if (beforeChanged || !typeof(DependencyObject).IsAssignableFrom(type))
                return 0;

            return GetDependencyProperty(type, propertyName) != null ? 4 : 0;
        }

        public IObservable<IObservedChange<object, object>> GetNotificationForProperty(object sender, Expression expression,
            string propertyName, bool beforeChanged = false, bool suppressWarnings = false)
        {
            var type = sender.GetType();
            var descriptor = DependencyPropertyDescriptor.FromProperty(GetDependencyProperty(type, propertyName), type);

            return Observable.Create<IObservedChange<object, object>>(observer =>
            {
                EventHandler handler = (s, e) => observer.OnNext(new ObservedChange<object, object>(sender, expression, null));
                descriptor.AddValueChanged(sender, handler);
                return Disposable.Create(() => descriptor.RemoveValueChanged(sender, handler));
            });
        }

        private static DependencyProperty GetDependencyProperty(Type type, string propertyName)
        {
            var field = type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                            .FirstOrDefault(x => x.Name == propertyName + "Property");

            return field?.GetValue(null) as DependencyProperty;
        }
    }
}
