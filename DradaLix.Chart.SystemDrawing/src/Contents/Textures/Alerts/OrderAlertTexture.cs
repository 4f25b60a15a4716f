/*
 * Holds the order alert's textures: a background, an icon, and a second background and icon for
 * the removing state. Each is loaded once by resource name through ContentLoader.LoadTexture when
 * the object is constructed.
 */
using DradaLix.Chart.Contents.Textures.Alerts.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;

namespace DradaLix.Chart.SystemDrawing.Contents.Textures.Alerts
{
    internal class OrderAlertTexture: IAlertTexture
    {

        #region Constants

        /// <summary>
        /// Resource names given to ContentLoader. They differ from the default alert's names only
        /// by their prefix and suffix.
        /// </summary>
        private const string AlertBackgroundPath = "OrderAlertBackground18";
        private const string AlertIconPath = "OrderAlertIcon12";
        private const string AlertRemovingBackgroundPath = "OrderAlertRemovingBackground18";
        private const string AlertRemovingIconPath = "OrderAlertRemoving12";

        #endregion
        #region Constructors

        /// <summary>
        /// Loads all four textures eagerly. The properties keep these instances for the object's
        /// lifetime.
        /// </summary>
        public OrderAlertTexture()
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
