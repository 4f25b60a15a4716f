/*
 * Fills polygons with either a solid colour or a vertical two-colour gradient. Each fill first
 * drops non-finite points and reorders the rest with SetPointsPolygon according to the triangle
 * type. It then converts them to System.Drawing points and calls FillPolygon once. The overloads
 * without a target forward with the back-buffer target.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using Color = DradaLix.Chart.Common.Color;
using DradaLix.Chart.Common;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Extensions;
using Rectangle = System.Drawing.Rectangle;

namespace DradaLix.Chart.SystemDrawing
{
    public class PolygonDrawingTool : SystemDrawingTool, IPolygonDrawingTool
    {
        /// <summary>
        /// The pair size SetPointsPolygon uses to walk points in its Standard layout.
        /// </summary>
        private const int TwoPoints = 2;
        private const RenderTargetType DefaultRenderTargetType = RenderTargetType.BackBuffer;
        public PolygonDrawingTool(IGraphicsService graphicsService) : base(graphicsService)
        {
        }

        public void Fill(IEnumerable<Point> positions, Color color, TriangleType triangleType, PolygonCreationType creationType = PolygonCreationType.Winding) => Fill(positions, color, RenderTargetType.BackBuffer, triangleType, creationType);

        public void Fill(IEnumerable<Point> positions, Color color, RenderTargetType targetType, TriangleType triangleType, PolygonCreationType creationType = PolygonCreationType.Winding)
        {
            // NaN | Infinity が入らない
            var points = positions
                .Where(IsPositionNumber)
                .ToList();
            
            // If every point was filtered out, there is nothing to fill. A single remaining point
            // still reaches FillPolygon.
            if (points.Count == 0)
                return;
            
            var polygonPositions = SetPointsPolygon(points, triangleType);
            var pointContainer = new System.Drawing.Point[polygonPositions.Length];
            
            for (var i = 0; i < pointContainer.Length; i++)
            {
                pointContainer[i] = polygonPositions[i].ToPoint();
            }
            Graphics.FillPolygon(color.ToBrush(), pointContainer);
        }

        public void Fill(IEnumerable<Point> positions, VerticalGradientColor gradientColor, TriangleType triangleType, PolygonCreationType creationType = PolygonCreationType.Winding) => Fill(positions, gradientColor, DefaultRenderTargetType, triangleType, creationType);

        public void Fill(IEnumerable<Point> positions, VerticalGradientColor gradientColor, RenderTargetType targetType, TriangleType triangleType, PolygonCreationType creationType = PolygonCreationType.Winding)
        {
            // NaN | Infinity が入らない
            var points = positions
                .Where(IsPositionNumber)
                .ToList();
            
            if (points.Count == 0)
                return;

            var polygonPositions = SetPointsPolygon(points, triangleType);
            var pointContainer = new System.Drawing.Point[polygonPositions.Length];
            for (var i = 0; i < pointContainer.Length; i++)
            {
                var position = polygonPositions[i];
                pointContainer[i] = position.ToPoint();
            }

            // 縦で変化するグラデーションを作る
            var linearGradientBrush = new LinearGradientBrush(new System.Drawing.Point(0,gradientColor.TopPosition),
                new System.Drawing.Point(0, gradientColor.BottomPosition), gradientColor.TopColor.ToColor(),
                gradientColor.BottomColor.ToColor());
            
            // The brush runs from (0, TopPosition) to (0, BottomPosition), so the colour changes
            // only with y and is constant along each row.
            Graphics.FillPolygon(linearGradientBrush, pointContainer);
        }

        /// <summary>
        /// For TriangleType.Standard, walks the input in pairs. The first point of each pair fills
        /// the array from the front, and the second fills it from the back. Example: p0, p1, p2, p3
        /// becomes p0, p2, p3, p1, an outline along the even-index points and back along the
        /// odd-index points in reverse.
        /// </summary>
        private static T[] SetPointsPolygon<T>(IList<T> points, TriangleType triangleType)
        {
            var polygonPositions = new T[points.Count];

            if (triangleType == TriangleType.Standard)
            {
                // points配列を切り替える

                // 定数を用いたほうが遥かに可読性が高く書けそうだが、パフォーマンス勝負のため、ここの処理は重要
                // 使う頻度も少ないため、冗長でも意図が分かる処理で完結しておく
                var polygonLength = polygonPositions.Length;
                // Runs count / 2 times, so with an odd count the loop never writes the middle
                // slot.
                for (var i = 0; i < (points.Count / TwoPoints); i++)
                {
                    polygonPositions[i] = points[i * TwoPoints];
                    polygonPositions[polygonLength - i - 1] = points[i * TwoPoints + 1];
                }

                // 中央を補間する
                if ((polygonLength) % 2 == 1)
                {
                    // The middle slot of an odd-length array is filled from points[count / 2].
                    var index = (polygonLength) / 2;
                    polygonPositions[index] = points[polygonLength / 2];
                }
            }
            else
            {
                // Any other triangle type replaces the pre-sized array with a copy of the input,
                // keeping its order.
                polygonPositions = points.ToArray();
            }

            return polygonPositions;
        }
    }
}
