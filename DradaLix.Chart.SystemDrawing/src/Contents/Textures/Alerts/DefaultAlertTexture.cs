/*
 * Holds the textures for the default alert: a background, an icon, and a second background and
 * icon used for the removing state. Each is loaded once, through ContentLoader.LoadTexture, from a
 * constant resource name when the object is built.
 */
using DradaLix.Chart.Contents.Textures.Alerts.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;

namespace DradaLix.Chart.SystemDrawing.Contents.Textures.Alerts
{
    internal class DefaultAlertTexture: IAlertTexture
    {
        #region Constants

        /// <summary>
        /// Resource names passed to ContentLoader. They must match the names in the content set
        /// exactly.
        /// </summary>
        private const string AlertBackgroundPath = "AlertBackground18";
        private const string AlertIconPath = "AlertIcon12";
        private const string AlertRemovingBackgroundPath = "AlertRemovingBackground18";
        private const string AlertRemovingIconPath = "AlertRemovingIcon12";

        #endregion
        #region Constructors

        /// <summary>
        /// All four loads run here, and the get-only properties are never reassigned afterwards.
        /// </summary>
        internal DefaultAlertTexture()
        {
            Background = ContentLoader.LoadTexture(AlertBackgroundPath);
            Icon = ContentLoader.LoadTexture(AlertIconPath);
            RemovingBackground = ContentLoader.LoadTexture(AlertRemovingBackgroundPath);
            RemovingIcon = ContentLoader.LoadTexture(AlertRemovingIconPath);
        }

        #endregion
        #region Properties

        public ITexture Background { get; }
        public ITexture Icon { get; }
        public ITexture RemovingBackground { get; }
        public ITexture RemovingIcon { get; }

        #endregion

    }
}
