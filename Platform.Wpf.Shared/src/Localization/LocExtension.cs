using System;
using System.Windows.Markup;
using LocalizationResources = Platform.Localization.Properties.Resources;

[assembly: System.Windows.Markup.XmlnsDefinition("http://platform.dradalix.com/xaml/localization", "Platform.Localization.Extensions")]
[assembly: System.Windows.Markup.XmlnsPrefix("http://platform.dradalix.com/xaml/localization", "localization")]

namespace Platform.Localization.Extensions
{
    /// <summary>
    /// XAML markup extension that gives a string of the localization resources:
    /// {localization:Loc id:View} or {localization:Loc View} gives Resources.View. The part before
    /// the last ':' names where the key comes from and is not needed to find it. A key that is not
    /// in the resources shows as itself, so a missing text is seen rather than blank.
    /// </summary>
    /// <remarks>
    /// It lives in this WPF assembly because Platform.Localization itself carries no WPF types.
    /// The text is read in the UI culture of the moment the XAML loads.
    /// </remarks>
    [MarkupExtensionReturnType(typeof(string))]
    public class LocExtension : MarkupExtension
    {
        #region Constructors

        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            Key = key;
        }

        #endregion

        #region Properties

        [ConstructorArgument("key")]
        public string Key { get; set; }

        #endregion

        #region Methods

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var key = Key ?? string.Empty;
            var separatorIndex = key.LastIndexOf(':');
            if (separatorIndex >= 0)
            {
                key = key.Substring(separatorIndex + 1);
            }

            return LocalizationResources.ResourceManager.GetString(key, LocalizationResources.Culture) ?? key;
        }

        #endregion
    }
}
