/*
 * Holds the indicator's settings icon, which is loaded once by resource name through
 * ContentLoader.LoadTexture when the object is constructed.
 */
using DradaLix.Chart.Contents.Textures.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;

namespace DradaLix.Chart.SystemDrawing.Contents.Textures
{
    internal class IndicatorTexture: IIndicatorTexture
    {
        #region Constants

        private const string SettingIconPath = "Gear32";

        #endregion
        #region Constructors

        /// <summary>
        /// The only load happens here, and the property is never reassigned afterwards.
        /// </summary>
        public IndicatorTexture()
        {
            SettingIcon = ContentLoader.LoadTexture(SettingIconPath);
        }

        #endregion
        #region Properties

        public ITexture SettingIcon { get; }

        #endregion

    }
}
