/*
 * Adds a Bitmap extension that saves the image as BMP into a memory stream and loads that stream
 * into a new WPF BitmapImage.
 */
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Platform.Wpf.Resources.Resources
{
    public static class ConvertBitmapToBitmapImage
    {
        public static BitmapImage ConvertToBitmapImage(this Bitmap src)
        {
            var ms = new MemoryStream();
            
            src.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            var image = new BitmapImage();
            image.BeginInit();
            // Save leaves the stream position at the end, so the stream is rewound before
            // decoding.
            ms.Seek(0, SeekOrigin.Begin);
            
            image.StreamSource = ms;
            image.EndInit();
            return image;
        }
    }
}
