/*
 * Draws single straight lines, either between two points or from a start point along a length and
 * an angle. Both paths convert to integer System.Drawing points. When the line is exactly
 * horizontal or vertical, they switch smoothing to SmoothingMode.Default for the draw. They then
 * restore the previous mode, so the caller's setting survives.
 */
using Color = DradaLix.Chart.Common.Color;
using DradaLix.Chart.Common.Interfaces;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;
using System;
using System.Drawing.Drawing2D;
using DradaLix.Chart.SystemDrawing.Extensions;

namespace DradaLix.Chart.SystemDrawing
{
    public class LineDrawingTool : SystemDrawingTool, ILineDrawingTool
    {
        // 線・ポリゴン・楕円などを塗るとき滑らかにしない開始値終了値が同じのすべて対象
        private const SmoothingMode NonSmoothingLineMode = SmoothingMode.Default;
        public LineDrawingTool(IGraphicsService graphicsService) : base(graphicsService)
        {
        }

        public void Draw(IPen pen, Point startPostion, Point endPosition)
        {
            if (!IsPositionNumber(startPostion) || !IsPositionNumber(endPosition))
                return;

            var (startPoint, endPoint) = (startPostion.ToPoint(), endPosition.ToPoint());
            // The check runs on the converted integer points, so the drawn coordinates must share
            // X or Y, not the input values.
            var isNonSmoothingLine = CheckNonSmoothingLine(startPoint, endPoint);
            
            // 滑らかにしない
            var mode = Graphics.SmoothingMode;
            if (isNonSmoothingLine)
                Graphics.SmoothingMode = NonSmoothingLineMode;

            Graphics.DrawLine(pen.ToPen(), startPoint, endPoint);

            // 戻す
            Graphics.SmoothingMode = mode;
        }

        public void Draw(IPen pen, Point startPostion, float length, float radian)
        {
            if (!IsPositionNumber(startPostion))
                return;

            // The end point is the start plus length·(cos, sin), and the y axis points down, so
            // positive angles turn clockwise on screen. Example: start (5, 5), length 10, radian 0
            // gives (15, 5), a horizontal line.
            var (x, y) = (startPostion.X + (length * Math.Cos(radian)), startPostion.Y + (length * Math.Sin(radian)));
            // The int cast truncates the end point. So radian π/2 from (5, 5) gives (5, 15) even
            // though cos leaves a tiny nonzero X offset, and the line then counts as vertical.
            var (startPoint, endPoint) = (startPostion.ToPoint(), new System.Drawing.Point((int)x, (int)y));
            var isNonSmoothingLine = CheckNonSmoothingLine(startPoint, endPoint);

            // 滑らかにしない
            var mode = Graphics.SmoothingMode;
            if (isNonSmoothingLine)
                Graphics.SmoothingMode = NonSmoothingLineMode;

            Graphics.DrawLine(pen.ToPen(), startPoint, endPoint);

            // 戻す
            Graphics.SmoothingMode = mode;
        }
        
        // 遅いため Columnのように線を滑らかにしない --開始値終了値が同じ（縦横同じ値）場合にする
        private bool CheckNonSmoothingLine(System.Drawing.Point startPoint, System.Drawing.Point endPoint) => startPoint.X == endPoint.X || startPoint.Y == endPoint.Y;
    }
}
