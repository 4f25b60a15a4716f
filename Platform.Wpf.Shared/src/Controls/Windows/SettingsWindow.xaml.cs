/*
 * Backs a settings window with a drawn title bar and the same margin, drag and close handling as
 * CustomWindow. It has no Closing handler, so only the close button disposes the WindowState
 * subscription.
 */
using ReactiveUI;
using System;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Platform.Wpf.Shared.Controls.Windows;


public partial class SettingsWindow
    {
        private IDisposable Subscribtion { get; }

        private System.Windows.Thickness NormalStateMargin { get; } = new System.Windows.Thickness(0);

        private System.Windows.Thickness MaximizedStateMargin { get; } = new System.Windows.Thickness(7);

        public SettingsWindow()
        {
            InitializeComponent();
            // Emits the current state at once. Normal gives a zero margin, Maximized gives 7 on
            // each side, and Minimized keeps the previous margin.
            Subscribtion = this.WhenAnyValue(window => window.WindowState).Subscribe(
                (state) =>
                {
                    switch (state)
                    {
                        case System.Windows.WindowState.Normal:
                            MainGrid.Margin = NormalStateMargin;
                            break;
                        case System.Windows.WindowState.Maximized:
                            MainGrid.Margin = MaximizedStateMargin;
                            break;
                    }
                });
        }

        public void SetContent(object content)
        {
            WindowContentPresenter.Content = content;
        }

        public void SetCaption(string caption)
        {
            Caption.Text = caption;
            Title = caption;
        }

        private void MoveOnLeftMouseDown(object sender, MouseButtonEventArgs eventArgs)
        {
            // DragMove needs the left button held, so other buttons return early.
            if (eventArgs.ChangedButton != MouseButton.Left)
            {
                return;
            }

            eventArgs.Handled = true;
            DragMove();
        }

        private void CloseOnClick(object sender, System.Windows.RoutedEventArgs eventArgs)
        {
            Subscribtion.Dispose();
            eventArgs.Handled = true;
            Close();
        }
    }
