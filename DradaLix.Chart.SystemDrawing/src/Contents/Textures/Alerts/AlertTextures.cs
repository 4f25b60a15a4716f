/*
 * Groups the default, order and position alert texture sets into one object. All three sets are
 * created together when it is constructed, and each set loads its own textures at that point.
 */
using DradaLix.Chart.Contents.Textures.Alerts.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;

namespace DradaLix.Chart.SystemDrawing.Contents.Textures.Alerts
{
    internal class AlertTextures : IAlertTextures
    {

        #region Constructors

        public AlertTextures()
        {
            // Each constructor below loads four textures, so twelve loads happen here.
            Default = new DefaultAlertTexture();
            Order = new OrderAlertTexture();
            Position = new PositionAlertTexture();
        }

        #endregion
        #region Properties

        public IAlertTexture Default { get; }
        public IAlertTexture Order { get; }
        public IAlertTexture Position { get; }

        #endregion

    }
}
