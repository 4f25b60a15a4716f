/*
 * Wraps a System.Drawing bitmap as a chart texture and hands out flipped and recolored copies of
 * it, each built on first request and then cached. The cache is keyed first by flip kind and then
 * by a color's hash code. The unflipped entry for white is the original image, and each other flip
 * kind gets its own white base copy the first time it is asked for. Recoloring clones the base for
 * the requested flip and overwrites every pixel's RGB with the target color while keeping that
 * pixel's alpha.
 */
namespace DradaLix.Chart.SystemDrawing.Contents
{
    #region using directives
    using Color = Common.Color;
    using Size = DradaLix.Chart.Graphics.Size;
    using System.Collections.Generic;
    using System.Drawing;
    using Enums;
    using Graphics;
    using DradaLix.Chart.Common.Interfaces;
    using Graphics.Interfaces;
    #endregion

    public class SystemTexture : ITexture,IHashCode
    {
        #region Constants

        /// <summary>
        /// The flip kind whose white entry is the original, unrotated image.
        /// </summary>
        private const TextureFlip DefaultTextureFlip = TextureFlip.None;
        /// <summary>
        /// White marks the uncolored base at every cache level, so asking for white returns the
        /// base image as it is, not a white fill.
        /// </summary>
        private static readonly Color DefaultColor = new Color ("#ffffff");

        #endregion

        #region Fields

        /// <summary>
        /// Maps flip kind to (color hash code to bitmap). Entries are only ever added, and the
        /// bitmaps returned are the cached instances themselves.
        /// </summary>
        private readonly IDictionary<TextureFlip,IDictionary<int,Bitmap>> _bitmapDictionary;

        #endregion
        #region Constructors



        public SystemTexture(Bitmap image)
        {
            OriginalBitmap = image;
            Size = new Size(image.Width,image.Height);
            // Taken from the bitmap's own hash code, so two textures over the same Bitmap instance
            // report the same value.
            HashCode = image.GetHashCode();


            // Only these three flip kinds are seeded. The default kind starts with the original
            // under the white key, and the other two fill in lazily.
            _bitmapDictionary = new Dictionary<TextureFlip, IDictionary<int, Bitmap>>
            {
                {DefaultTextureFlip, new Dictionary<int, Bitmap>{{DefaultColor.GetHashCode(),image}}},
                {TextureFlip.Horizontal,new Dictionary<int, Bitmap>()},
                {TextureFlip.Vertical,new Dictionary<int, Bitmap>()}
            };
        }

        #endregion
        #region Properties

        public Bitmap OriginalBitmap { get; }

        public int Width => Size.Width;

        public int Height => Size.Height;

        public Size Size{ get; }

        public int HashCode { get; }
        #endregion

        #region Methods

        public Bitmap GetBitmap()
        {
            return OriginalBitmap;
        }

        /// <summary>
        /// Returns the uncolored variant, the same as passing white.
        /// </summary>
        public Bitmap GetBitmap(TextureFlip textureFlip)
        {
            return GetBitmap(textureFlip,DefaultColor);
        }

        /// <summary>
        /// Example: a first call with Horizontal and red caches a mirrored white base, then a red
        /// copy of it. A second identical call returns that same red Bitmap without redrawing.
        /// </summary>
        public Bitmap GetBitmap(TextureFlip textureFlip,Color color)
        {
            switch (textureFlip)
            {
                case DefaultTextureFlip:
                    break;
                case TextureFlip.Horizontal:
                    if (!_bitmapDictionary[textureFlip].ContainsKey(DefaultColor.GetHashCode()))
                        _bitmapDictionary[textureFlip][DefaultColor.GetHashCode()] = CreateFlippedBitmap(RotateFlipType.RotateNoneFlipX);
                    break;
                case TextureFlip.Vertical:
                    if (!_bitmapDictionary[textureFlip].ContainsKey(DefaultColor.GetHashCode()))
                        _bitmapDictionary[textureFlip][DefaultColor.GetHashCode()] = CreateFlippedBitmap(RotateFlipType.Rotate180FlipX);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(textureFlip),textureFlip,null);
            }
            // Reached for any color not yet cached for this flip. By this point the white base for
            // the flip is known to exist.
            if (!_bitmapDictionary[textureFlip].ContainsKey(color.GetHashCode()))
            {
                // Cloning keeps the shared white base unchanged while the copy is repainted.
                var bitmap = (Bitmap) _bitmapDictionary[textureFlip][DefaultColor.GetHashCode()].Clone();

                // Visits every pixel once through GetPixel/SetPixel, so a 64 by 64 image takes
                // 4096 pairs of calls. The cache limits this to once per flip and color.
                for (int x=0; x<bitmap.Width; x++)
                { 
                    for (int y=0; y<bitmap.Height; y++)
                    { 
                        var pixel = bitmap.GetPixel (x,y); 
                        // Example: a pixel (A 128, R 10, G 20, B 30) recolored to red becomes
                        // (128, 255, 0, 0), so its transparency is kept and its color is replaced.
                        bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(pixel.A,color.R,color.G,color.B));
                    } 
                }
                _bitmapDictionary[textureFlip][color.GetHashCode()] = bitmap;
            }

            return _bitmapDictionary[textureFlip][color.GetHashCode()];
        }
        /// <summary>
        /// Flips a clone so the original stays unflipped for the default entry and for the other
        /// flip kinds.
        /// </summary>
        private Bitmap CreateFlippedBitmap(RotateFlipType rotateFlipType)
        {
            var bitmap = (Bitmap) OriginalBitmap.Clone();
            bitmap.RotateFlip(rotateFlipType);

            return bitmap;
        }

        #endregion


    }


}
