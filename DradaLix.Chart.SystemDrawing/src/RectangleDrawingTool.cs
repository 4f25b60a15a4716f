/*
 * Draws rectangle outlines and fills through the shared Graphics, each offset to line up with GDI+
 * pixel placement. Outlines are drawn with smoothing set to SmoothingMode.Default, and the
 * caller's mode is restored afterwards. Fills always shift the whole rectangle up and left by one
 * pixel.
 */
using Color = DradaLix.Chart.Common.Color;
using ImageRectangle = DradaLix.Chart.Models.Rectangle;
using System.Drawing.Drawing2D;
using DradaLix.Chart.Common.Interfaces;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Extensions;

namespace DradaLix.Chart.SystemDrawing
{
    public class RectangleDrawingTool : SystemDrawingTool, IRectangleDrawingTool
    {
        // 線・ポリゴン・楕円などを塗るとき滑らかにしない開始値終了値が同じのすべて対象
        private const SmoothingMode NonSmoothingLineMode = SmoothingMode.Default;

        // 線を書くとき左上から書いても右下から書いても同じ位置になる
        // 1pxだけ-1にしているのはSystemのDrawingは右下を1px多く描画するため
        private const int OneSizePx = 1;
        /// <summary>
        /// Added to a coordinate, so it moves that coordinate one pixel up or left.
        /// </summary>
        private const int FixPosition = -1;

        public RectangleDrawingTool(IGraphicsService graphicsService) : base(graphicsService)
        {
        }

        public void Draw(IPen pen, Point point, Size size) => Draw(pen, new ImageRectangle(point, size));

        public void Draw(IPen pen, ImageRectangle rectangle)
        {
            if (!IsPositionNumber(new Point(rectangle.X, rectangle.Y)))
                return;

            // Only a side exactly one pixel long moves its coordinate. Width 1 at x = 10 draws
            // from x = 9, while width 2 keeps x = 10.
            var (x, y) = (rectangle.X, rectangle.Y);
            var mode = Graphics.SmoothingMode;
            
            // Drawingが1だと右下が歪む 左上で確定して右下はSize-1する
            if (rectangle.Width == OneSizePx)
                x += FixPosition;

            if (rectangle.Height == OneSizePx)
                y += FixPosition;
            
            // 滑らかにしない
            Graphics.SmoothingMode = NonSmoothingLineMode;

            // Width and height pass through unchanged; only the origin moves.
            Graphics.DrawRectangle(pen.ToPen(), x, y, rectangle.Width, rectangle.Height);

            // 戻す
            Graphics.SmoothingMode = mode;
        }

        public void Fill(Point point, Size size, Color color) => Fill(new ImageRectangle(point, size), color);

        public void Fill(ImageRectangle rectangle, Color color)
        {
            if (!IsPositionNumber(new Point(rectangle.X, rectangle.Y)))
                return;
            
            // Every fill shifts both axes. Example: (10, 5) with size 4 × 3 fills from (9, 4) with
            // the same size.
            var (x, y) = (rectangle.X + FixPosition, rectangle.Y + FixPosition);
            Graphics.FillRectangle(color.ToBrush(), x, y, rectangle.Width, rectangle.Height);
        }
    }
}
