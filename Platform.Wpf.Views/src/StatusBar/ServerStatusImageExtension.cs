/*
 * Sets an Image's source to a status icon, loaded by pack URI from the resources assembly. The
 * icon's shape comes from the server channel number and its colour from the server state. Channel
 * 2, 3 and 4 map to square, circle and triangle. Disconnected maps to red, Connecting to yellow,
 * and Connected or Subscribed to green. Any other channel or state throws
 * ArgumentOutOfRangeException before an image is built.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DradaLix.Shared;

namespace Platform.Wpf.Views.StatusBar
{
	internal static class ServerStatusImageExtension
	{
		private const string Circle = "circle";
		private const string Square = "square";
		private const string Triangle = "triangle";
		private const string Red = "red";
		private const string Yellow = "yellow";
		private const string Green = "green";
		/// <summary>
		/// {0} is the shape and {1} the colour, so channel 3 while connecting resolves to
		/// circle_yellow.png.
		/// </summary>
		private const string ImageSourceUri = @"pack://application:,,,/Platform.Wpf.Resources;component/Resources/Icons/Symbols/{0}_{1}.png";

		public static void UpdateServerStateImage(this Image imageContainer, byte serverChannel, ServerState serverState)
		{
			imageContainer.Source = GetServerStateImage(serverChannel, serverState);
		}

		private static BitmapImage GetServerStateImage(this byte serverChannel, ServerState serverState)
		{
			string imageFormName = SelectImageFormName(serverChannel);
			string imageColor = SelectServerStateImageColor(serverState);

			return GetImage(string.Format(ImageSourceUri, imageFormName, imageColor));
		}

		private static string SelectImageFormName(this byte serverChannel)
		{
			switch (serverChannel)
			{
				case 2:
					return Square;
				case 3:
					return Circle;
				case 4:
					return Triangle;
				default:
					throw new ArgumentOutOfRangeException(nameof(serverChannel), serverChannel, null);
			}
		}

		private static string SelectServerStateImageColor(this ServerState serverState)
		{
			switch (serverState)
			{
				case ServerState.Disconnected: return Red;
				case ServerState.Connecting: return Yellow;
				case ServerState.Connected:
				case ServerState.Subscribed: return Green;
				default:
					throw new ArgumentOutOfRangeException(nameof(serverState), serverState, null);
			}
		}

		private static BitmapImage GetImage(this string uri)
		{
			// UriSource has to be set between BeginInit and EndInit; a BitmapImage cannot take a
			// new source after initialization.
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.UriSource = new Uri(uri);
			image.EndInit();
			return image;
		}

	}

}
