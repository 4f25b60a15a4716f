/*
 * Holds the ruler's horizontal flag arrow texture, which is loaded once by resource name through
 * ContentLoader.LoadTexture during construction.
 */
using DradaLix.Chart.Contents.Textures.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;

namespace DradaLix.Chart.SystemDrawing.Contents.Textures
{
    internal class RulerFlagTexture : IRulerFlagTexture
    {
        #region Constants

        private const string HorizontalFlagArrowPath = "HorizontalFlagArrow64";

        #endregion
        #region Constructors

        /// <summary>
        /// Loads the texture eagerly, so it is ready before CommonTextures finishes constructing.
        /// </summary>
        public RulerFlagTexture()
        {
            HorizontalFlagArrow = ContentLoader.LoadTexture(HorizontalFlagArrowPath);
        }

        #endregion
        #region Properties

        public ITexture HorizontalFlagArrow { get; }

        #endregion

    }
}
