using System;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Platform.Wpf.Shared.Utils
{
    /// <summary>
    /// XAML markup for an image by its path, e.g. one of the icon paths of PlatformConstants:
    /// <c>Source="{utils:ThemedImage {x:Static const:PlatformConstants.SettingsIconPath}}"</c>.
    /// </summary>
    [MarkupExtensionReturnType(typeof(ImageSource))]
    public class ThemedImage : MarkupExtension
    {
        #region Constructors

        public ThemedImage()
        {
        }

        public ThemedImage(string path)
        {
            Path = path;
        }

        #endregion

        #region Properties

        [ConstructorArgument("path")]
        public string Path { get; set; }

        #endregion

        #region Methods

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new BitmapImage(new Uri(Path, UriKind.RelativeOrAbsolute));
        }

        #endregion
    }
}
