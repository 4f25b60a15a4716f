/*
 * A modal message box window shown through static Show overloads, all of which end in the
 * four-argument overload. That overload builds a new window under a lock, hides the buttons not
 * requested and resets the shared result to No. It then blocks in ShowDialog until the click
 * handler records the pressed button in the static result and closes the window, after which Show
 * returns that result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Platform.Wpf.Shared.Controls.PlatformMessageBox
{
	public partial class PlatformMessageBox
	{
		/// <summary>
		/// Written by the click handler and read by Show after the dialog ends. It stays No if the
		/// window closes without a button click.
		/// </summary>
		private static MessageBoxResult _result = MessageBoxResult.No;
		private static PlatformMessageBox _messageBox = null;
		private static readonly object _lockObj = new object();

		public PlatformMessageBox()
		{
			InitializeComponent();
			OkButton.Content = Platform.Localization.Properties.Resources.Ok;
		}

		/// <summary>
		/// A type not matched by any case returns No without showing a window.
		/// </summary>
		public static MessageBoxResult Show(string caption, string msg, MessageBoxType type)
		{
			switch (type)
			{
				case MessageBoxType.ConfirmationWithYesNo:
					return Show(caption, msg, MessageBoxButton.YesNo, MessageBoxImage.Question);
				case MessageBoxType.ConfirmationWithYesNoCancel:
					return Show(caption, msg, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
				case MessageBoxType.Information:
					return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Information);
				case MessageBoxType.Error:
					return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Error);
				case MessageBoxType.Warning:
					return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
			return MessageBoxResult.No;
		}

		public static MessageBoxResult Show(string msg, MessageBoxType type)
		{
			return Show(string.Empty, msg, type);
		}

		public static MessageBoxResult Show(string msg)
		{
			return Show(string.Empty, msg, MessageBoxButton.OK, MessageBoxImage.None);
		}

		public static MessageBoxResult Show(string caption, string text)
		{
			return Show(caption, text, MessageBoxButton.OK, MessageBoxImage.None);
		}

		public static MessageBoxResult Show(string caption, string text, MessageBoxButton button)
		{
			return Show(caption, text, button, MessageBoxImage.None);
		}

		public static MessageBoxResult Show(string caption, string text, MessageBoxButton button, MessageBoxImage image)
		{
			// Window and result are static, so the lock keeps callers from sharing them. The lock
			// is held for the whole time the modal dialog is open.
			lock (_lockObj)
			{
				_messageBox = new PlatformMessageBox
				{
					MessageTexBlock = { Text = text }, 
					CaptionTextBlock = { Text = caption },
				};
				SetVisibilityOfButtons(button);
				SetImageOfMessageBox(image);
				// Reset before showing so that a result from an earlier box cannot carry over into
				// this one.
				_result = MessageBoxResult.No;
				_messageBox.ShowDialog();
				return _result;
			}
		}

		private static void SetVisibilityOfButtons(MessageBoxButton button)
		{
			switch (button)
			{
				// Any button set not listed below leaves all four buttons visible and focuses none
				// of them.
				default:
					// All buttons visible
					break;
				case MessageBoxButton.OK:
					_messageBox.CancelButton.Visibility = 
					_messageBox.NoButton.Visibility = 
					_messageBox.YesButton.Visibility = Visibility.Collapsed;
					// Initial focus goes to OK here, to Cancel for OKCancel and YesNoCancel, and
					// to No for YesNo.
					_messageBox.OkButton.Focus();
					break;
				case MessageBoxButton.OKCancel:
					_messageBox.NoButton.Visibility =
					_messageBox.YesButton.Visibility = Visibility.Collapsed;
					_messageBox.CancelButton.Focus();
					break;
				case MessageBoxButton.YesNo:
					_messageBox.OkButton.Visibility =
					_messageBox.CancelButton.Visibility = Visibility.Collapsed;
					_messageBox.NoButton.Focus();
					break;
				case MessageBoxButton.YesNoCancel:
					_messageBox.OkButton.Visibility = Visibility.Collapsed;
					_messageBox.CancelButton.Focus();
					break;
			}
		}

		private static void SetImageOfMessageBox(MessageBoxImage image)
		{
			switch (image)
			{
				default:
					// No image
					break;
			}
		}

		private void ProccesResultOnClick(object sender, RoutedEventArgs e)
		{
			if (Equals(sender, OkButton))
			{
				_result = MessageBoxResult.OK;
			}
			else if (Equals(sender, YesButton))
			{
				_result = MessageBoxResult.Yes;
			}
			else if (Equals(sender, NoButton))
			{
				_result = MessageBoxResult.No;
			}
			else if (Equals(sender, CancelButton))
			{
				_result = MessageBoxResult.Cancel;
			}
			else
			{
				// A sender that is none of the four buttons yields None.
				_result = MessageBoxResult.None;
			}
			Close();
		}

		private void SetImage(string imageName)
		{
			new Uri("/Resources/images/" + imageName, UriKind.RelativeOrAbsolute);
		}

		private void MoveOnLeftMouseDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove requires the left button to be down, so other presses end here without
			// moving the window. Marking the event handled stops it from routing further.
			if (e.LeftButton != MouseButtonState.Pressed)
			{
				e.Handled = true;
				return;
			}
			DragMove();
			e.Handled = true;
		}
	}
}
