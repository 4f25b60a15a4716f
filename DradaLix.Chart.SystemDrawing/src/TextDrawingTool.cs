/*
 * Draws and measures text with System.Drawing fonts resolved from the content's common fonts.
 * Every call looks up a FontFamily by font key, falling back to the default font. It then builds a
 * new Font whose size is the point size converted to pixels with the graphics service's Dpi and
 * scaled by FixEmSize. The aligned draw and GetWidth/GetHeight measure with that same font, so
 * drawn and measured sizes match for equal arguments. The TextStyle overloads forward its Font and
 * Point.
 */
using Color = DradaLix.Chart.Common.Color;
using Font = System.Drawing.Font;
using FontFamily = System.Drawing.FontFamily;
using GraphicsUnit = System.Drawing.GraphicsUnit;
using KeyNotFoundException = System.Collections.Generic.KeyNotFoundException;
using DradaLix.Chart.Common.Fonts;
using DradaLix.Chart.Contents;
using DradaLix.Chart.Extensions;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents;
using DradaLix.Chart.SystemDrawing.Extensions;
using ManagedMatrix = System.Drawing.Drawing2D.Matrix;

namespace DradaLix.Chart.SystemDrawing
{
    public class TextDrawingTool : SystemDrawingTool, ITextDrawingTool
    {
        /// <summary>
        /// Multiplies the converted pixel size in PtToPx. A conversion giving 20 px yields an em
        /// size of 12.
        /// </summary>
        private const float FixEmSize = 0.6f;
        
        private const int SystemGraphicsActionTimeout = 5;
        
        private readonly CommonFonts _commonFonts;
        private readonly IGraphicsService _graphicsService;

        public TextDrawingTool(IGraphicsService graphicsService, IContent content) : base(graphicsService)
        {
            _graphicsService = graphicsService;
            // Requires the concrete CommonFonts. With another implementation the field is null,
            // and any font lookup throws.
            _commonFonts = content.CommonFonts as CommonFonts;
        }
        public void Draw(IFont font, float point, string text, DradaLix.Chart.Graphics.Point position, Color color)
        {
            if (!IsPositionNumber(position))
                return;
            
            var fontFamily = GetFontFamily(font);
            // The position is the top-left corner of the text's layout box, since DrawString is
            // given a point.
            Graphics.DrawString(text, new Font(fontFamily, PtToPx(point)),
                                  color.ToBrush(), position.ToPoint());
        }
        
        public void Draw(IFont font, float point, string text, DradaLix.Chart.Graphics.Point position, Color color, DradaLix.Chart.TextAligns.TextAlign textAlign)
        {
            if (!IsPositionNumber(position))
                return;
            
            var drawFont = new Font(GetFontFamily(font), PtToPx(point));
            // MeasureString returns a float size, which is used directly so the alignment offsets
            // keep their fractions.
            var textSize = Graphics.MeasureString(text, drawFont);
            var positionX = position.X;
            var positionY = position.Y;
            
            // 水平方向のalign
            if (textAlign.Horizontal == DradaLix.Chart.TextAligns.HorizontalAlign.Middle)
                // 文字列中央の場合はXから文字列の長さの半分をひく
                positionX = position.X - (textSize.Width / 2);
            else if (textAlign.Horizontal == DradaLix.Chart.TextAligns.HorizontalAlign.Right)
                // 文字列右の場合はXから文字列の長さをひく
                positionX = position.X - textSize.Width;
            
            // 垂直方向のalign
            if (textAlign.Vertical == DradaLix.Chart.TextAligns.VerticalAlign.Middle)
                // 文字列中央の場合はYから文字列の長さの半分をひく
                positionY = position.Y - (textSize.Height / 2);
            else if (textAlign.Vertical == DradaLix.Chart.TextAligns.VerticalAlign.Bottom)
                // 文字列下の場合はYから文字列の長さをひく
                positionY = position.Y - textSize.Height;
            
            // Left and Top leave the input coordinate as the top-left corner. Example: X = 100
            // with a measured width of 40 draws at 80 for Middle and at 60 for Right.
            Graphics.DrawString(text, drawFont,color.ToBrush(), new System.Drawing.PointF(positionX, positionY));
        }

        public void Draw(TextStyle textStyle, string text, DradaLix.Chart.Graphics.Point position, Color color) => Draw(textStyle.Font, textStyle.Point, text, position, color);

        public void Draw(TextStyle textStyle, string text, DradaLix.Chart.Graphics.Point position, Color color, DradaLix.Chart.TextAligns.TextAlign textAlign) => Draw(textStyle.Font, textStyle.Point, text, position, color, textAlign);

        public int GetWidth(IFont font, float point, string text)
        {
            var drawFont = new Font(GetFontFamily(font), PtToPx(point));
            // Truncated to int, so a measured width of 37.8 returns 37.
            return (int)Graphics.MeasureString(text, drawFont).Width;
        }

        public int GetWidth(TextStyle textStyle, string text) => GetWidth(textStyle.Font, textStyle.Point, text);

        public int GetHeight(IFont font, float point, string text)
        {
            var drawFont = new Font(GetFontFamily(font), PtToPx(point));
            return (int)Graphics.MeasureString(text, drawFont).Height;
        }

        public int GetHeight(TextStyle textStyle, string text) => GetHeight(textStyle.Font, textStyle.Point, text);
        
        /// <summary>
        /// A null font or empty key falls back to the default font, and an unknown key returns the
        /// default font's family. The default key must exist in Fonts, otherwise the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private FontFamily GetFontFamily(IFont font)
        {
            if (string.IsNullOrEmpty(font?.Key))
                font = _commonFonts.DefaultFont;
            
            if (_commonFonts.Fonts.ContainsKey(font.Key))
                return _commonFonts.Fonts[font.Key];
            else
                return _commonFonts.Fonts[_commonFonts.DefaultFont.Key];
                
        }

        /// <summary>
        /// Converts with the graphics service's Dpi, not with the Dpi property of DrawingTools.
        /// </summary>
        private float PtToPx(float pt) => pt.PtToPx(_graphicsService.Dpi) * FixEmSize;
    }
}
