/*
 * Lets XAML attach a command to any UIElement so that it runs on the second press of a quick
 * left-button double click. The command receives the DataContext of the exact element under the
 * pointer. Setting the attached property hooks a preview mouse-down handler. That handler reads
 * the command back from the element on every click, so a replaced command takes effect without
 * rehooking.
 */
using System.Windows;
using System.Windows.Input;

namespace Platform.Wpf.Shared.Utils
{
    /// <summary>
    /// An attached command run on a double click inside the element, with the data of what was
    /// clicked (the row's record in a grid) as its parameter.
    /// </summary>
    public static class DoubleClickCommandParameterBinder
    {
        #region Fields

        public static readonly DependencyProperty DoubleClickCommandProperty =
            DependencyProperty.RegisterAttached("DoubleClickCommand", typeof(ICommand), typeof(DoubleClickCommandParameterBinder),
                                                new PropertyMetadata(null, OnDoubleClickCommandChanged));

        #endregion

        #region Methods

        public static ICommand GetDoubleClickCommand(DependencyObject element)
        {
            return (ICommand)element.GetValue(DoubleClickCommandProperty);
        }

        public static void SetDoubleClickCommand(DependencyObject element, ICommand value)
        {
            element.SetValue(DoubleClickCommandProperty, value);
        }

        /// <summary>
        /// Elements that are not UIElements are ignored. Unhooking first means replacing one
        /// command with another never subscribes the handler twice. Setting null only unhooks.
        /// </summary>
        private static void OnDoubleClickCommandChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (!(element is UIElement uiElement))
            {
                return;
            }

            uiElement.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            if (e.NewValue != null)
            {
                uiElement.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            }
        }

        private static void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The first press of a pair has ClickCount 1 and a third press has 3, so both are
            // skipped. The event is never marked handled, so other handlers still receive the
            // click.
            if (e.ClickCount != 2)
            {
                return;
            }

            var command = GetDoubleClickCommand((DependencyObject)sender);
            // OriginalSource is the innermost element hit, such as a TextBlock in a grid cell,
            // which inherits the row's record as its DataContext. A hit on a non-FrameworkElement
            // gives a null parameter, and CanExecute still decides.
            var parameter = (e.OriginalSource as FrameworkElement)?.DataContext;
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        #endregion
    }
}
