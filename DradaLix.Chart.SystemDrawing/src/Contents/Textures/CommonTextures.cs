/*
 * Gathers the chart's shared textures into one object. Its constructor builds the ruler-flag,
 * alert, drawing-tool-point and indicator groups, each of which loads its own textures, then loads
 * the logo by resource name. Everything is loaded during construction and exposed through get-only
 * properties.
 */
using DradaLix.Chart.Contents.Textures.Alerts.Interfaces;
using DradaLix.Chart.Contents.Textures.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;
using DradaLix.Chart.SystemDrawing.Contents.Textures.Alerts;

namespace DradaLix.Chart.SystemDrawing.Contents.Textures
{
    public class CommonTextures : ICommonTextures
    {
        #region Constants

        private const string LogoPath = "Logo30";

        #endregion
        #region Constructors

        /// <summary>
        /// The groups are independent of each other, so this order only sets the sequence in which
        /// their loads run.
        /// </summary>
        public CommonTextures()
        {
            RulerFlags = new RulerFlagTexture();
            Alerts = new AlertTextures();
            DrawingToolPoints = new DrawingToolPointTexture();
            Indicator = new IndicatorTexture();
            Logo = ContentLoader.LoadTexture(LogoPath);
        }

        #endregion
        #region Properties


        public IRulerFlagTexture RulerFlags { get; }
        public IAlertTextures Alerts { get; }

        public IDrawingToolPointTexture DrawingToolPoints { get; }
        public IIndicatorTexture Indicator { get; }
        public ITexture Logo { get; }

        #endregion

    }
}
