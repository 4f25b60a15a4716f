/*
 * Draws textures as bitmaps, optionally tinted, flipped, cropped or scaled. Each overload checks
 * the position and casts the texture to SystemTexture. It then gets a bitmap for the requested
 * flip (and colour, where given) and draws it into a destination rectangle whose origin is the
 * position truncated to int. Without a crop the whole bitmap is the source. With a crop only that
 * area is copied, at its own size unless a scale multiplies it.
 */
using System.Drawing;
using Color = DradaLix.Chart.Common.Color;
using ImageRectangle = DradaLix.Chart.Models.Rectangle;
using Point = DradaLix.Chart.Graphics.Point;
using System.Drawing.Imaging;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;
using DradaLix.Chart.SystemDrawing.Extensions;
using Image = System.Drawing.Image;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace DradaLix.Chart.SystemDrawing
{
    public class TextureDrawingTool : SystemDrawingTool, ITextureDrawingTool
    {
        /// <summary>
        /// Tint passed by the overload that takes no colour. The crop and scale overloads without a
        /// colour call GetBitmap with no colour instead.
        /// </summary>
        private static readonly Color DefaultColor = new Color("#ffffff");

        public TextureDrawingTool(IGraphicsService graphicsService) : base(graphicsService)
        {
        }

        public void Draw(ITexture texture, Point position, TextureFlip mirroringType = TextureFlip.None) => Draw(texture, position, DefaultColor, mirroringType);

        public void Draw(ITexture texture, Point position, Color color, TextureFlip mirroringType = TextureFlip.None)
        {
            if (!IsPositionNumber(position))
                return;

            // Requires a SystemTexture. Any other ITexture makes the cast null, and the next call
            // throws.
            var systemDrawingTexture = texture as SystemTexture;
            var drawingBitmap = systemDrawingTexture.GetBitmap(mirroringType, color);
            // The destination is the bitmap's own size, so the image is drawn unscaled at the
            // truncated position. Example: (12.7, 3.2) draws at (12, 3).
            var rectangle = new Rectangle((int)position.X, (int)position.Y, drawingBitmap.Width, drawingBitmap.Height);
            Graphics.DrawImage(drawingBitmap, rectangle);
        }

        public void Draw(ITexture texture, Point position, ImageRectangle cropRectangle, TextureFlip mirroringType = TextureFlip.None)
        {
            if (!IsPositionNumber(position))
                return;

            var systemDrawingTexture = texture as SystemTexture;
            var sourceBitmap = systemDrawingTexture.GetBitmap(mirroringType);

            // 元テクスチャ内の切り抜く位置
            var destRect = new Rectangle((int)position.X, (int)position.Y, cropRectangle.Width, cropRectangle.Height);

            // 元テクスチャをどこから切り抜くか
            var srcRect = new Rectangle(cropRectangle.X, cropRectangle.Y, cropRectangle.Width, cropRectangle.Height);

            // Source and destination are the same size, so the cropped area is copied 1:1 to the
            // position. The crop is measured in bitmap pixels, as GraphicsUnit.Pixel states.
            Graphics.DrawImage(sourceBitmap, destRect, srcRect, GraphicsUnit.Pixel);
        }

        public void Draw(ITexture texture, Point position, ImageRectangle cropRectangle, Color color,
            TextureFlip mirroringType = TextureFlip.None)
        {
            if (!IsPositionNumber(position))
                return;

            var systemTexture = texture as SystemTexture;
            var drawingBitmap = systemTexture.GetBitmap(mirroringType, color);
            var destRect = new Rectangle((int)position.X, (int)position.Y, cropRectangle.Width, cropRectangle.Height);
            var srcRect = new Rectangle(cropRectangle.X, cropRectangle.Y, cropRectangle.Width, cropRectangle.Height);
            // Same 1:1 crop copy as the overload without a colour, but taken from the tinted
            // bitmap.
            Graphics.DrawImage(drawingBitmap, destRect, srcRect, GraphicsUnit.Pixel);
        }

        public void Draw(ITexture texture, Point position, ImageRectangle? cropRectangle, DradaLix.Chart.Graphics.Point scale,
            TextureFlip mirroringType = TextureFlip.None)
        {
            if (!IsPositionNumber(position))
                return;

            var systemDrawingTexture = texture as SystemTexture;
            var drawingBitmap = systemDrawingTexture.GetBitmap(mirroringType);
            // A null crop uses the whole bitmap as the source.
            var srcRect = cropRectangle is ImageRectangle crop
                ? new Rectangle(crop.X, crop.Y, crop.Width, crop.Height)
                : new Rectangle(0, 0, drawingBitmap.Width, drawingBitmap.Height);
            // The target size is the crop size (or the bitmap size without a crop) times scale,
            // truncated. Example: 40 × 20 with scale (1.5, 0.5) gives 60 × 10.
            var rect = new Rectangle((int)position.X, (int)position.Y, (int)(srcRect.Width * scale.X),
                (int)(srcRect.Height * scale.Y));
            Graphics.DrawImage(drawingBitmap, rect, srcRect, GraphicsUnit.Pixel);
        }

        public void Draw(ITexture texture, Point position, ImageRectangle? cropRectangle, DradaLix.Chart.Graphics.Point scale, Color color,
            TextureFlip mirroringType = TextureFlip.None)
        {
            if (!IsPositionNumber(position))
                return;

            var systemTexture = texture as SystemTexture;
            var drawingBitmap = systemTexture.GetBitmap(mirroringType, color);
            var srcRect = cropRectangle is ImageRectangle crop
                ? new Rectangle(crop.X, crop.Y, crop.Width, crop.Height)
                : new Rectangle(0, 0, drawingBitmap.Width, drawingBitmap.Height);
            // Target size is computed exactly as in the overload without a colour, but the source
            // is the tinted bitmap.
            var rect = new Rectangle((int)position.X, (int)position.Y, (int)(srcRect.Width * scale.X), (int)(srcRect.Height * scale.Y));
            Graphics.DrawImage(drawingBitmap, rect, srcRect, GraphicsUnit.Pixel);
        }
    }
}
