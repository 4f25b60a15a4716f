/*
 * Holds the three textures for a drawing tool's point: its default look, its hovered look and its
 * look while resizing. All three are loaded by resource name through ContentLoader.LoadTexture
 * when the object is constructed.
 */
using DradaLix.Chart.Contents.Textures.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;

namespace DradaLix.Chart.SystemDrawing.Contents.Textures
{
    public class DrawingToolPointTexture: IDrawingToolPointTexture
    {
        #region Constants

        /// <summary>
        /// One resource name per point state, each passed unchanged to ContentLoader.
        /// </summary>
        private const string DefaultPath = "DefaultDrawingToolPoint16";
        private const string HoveringPath = "HoveringDrawingToolPoint16";
        private const string ResizingPath = "ResizingDrawingToolPoint16";

        #endregion
        #region Constructors

        /// <summary>
        /// Loads all three textures up front and keeps them for the object's lifetime.
        /// </summary>
        public DrawingToolPointTexture()
        {
            Default = ContentLoader.LoadTexture(DefaultPath);
            Hovering = ContentLoader.LoadTexture(HoveringPath);
            Resizing = ContentLoader.LoadTexture(ResizingPath);
        }

        #endregion

        #region Properties

        public ITexture Default { get; }
        public ITexture Hovering { get; }
        public ITexture Resizing { get; }

        #endregion

    }

}
