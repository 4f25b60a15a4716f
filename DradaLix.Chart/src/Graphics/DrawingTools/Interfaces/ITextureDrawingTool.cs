// Stands in for the chart engine (DradaLix.Chart): the texture painter.

#region using directives
using DradaLix.Chart.Enums;
using DradaLix.Chart.Graphics.Interfaces;
using Color = DradaLix.Chart.Common.Color;
using ImageRectangle = DradaLix.Chart.Models.Rectangle;
#endregion

namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    /// <summary>
    /// Every overload places the texture at position and takes an optional TextureFlip that
    /// defaults to None; the Color overloads also pass a colour for the draw.
    /// </summary>
    public interface ITextureDrawingTool
    {
        void Draw(ITexture texture, Point position, TextureFlip mirroringType = TextureFlip.None);

        void Draw(ITexture texture, Point position, Color color, TextureFlip mirroringType = TextureFlip.None);

        void Draw(ITexture texture, Point position, ImageRectangle cropRectangle, TextureFlip mirroringType = TextureFlip.None);

        void Draw(ITexture texture, Point position, ImageRectangle cropRectangle, Color color, TextureFlip mirroringType = TextureFlip.None);

        /// <summary>
        /// In the scaled overloads cropRectangle is nullable, so null may be passed there, while
        /// the unscaled crop overloads need a rectangle; scale is a Point, so it carries separate X
        /// and Y values.
        /// </summary>
        void Draw(ITexture texture, Point position, ImageRectangle? cropRectangle, Point scale, TextureFlip mirroringType = TextureFlip.None);

        void Draw(ITexture texture, Point position, ImageRectangle? cropRectangle, Point scale, Color color, TextureFlip mirroringType = TextureFlip.None);
    }
}
