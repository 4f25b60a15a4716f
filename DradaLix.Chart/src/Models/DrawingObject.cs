// Stands in for the chart engine (DradaLix.Chart): a drawing placed on a chart.

#region using directives
using System;
using System.Collections.Generic;
using DradaLix.Chart.Enums;
#endregion

namespace DradaLix.Chart.Models
{
    /// <summary>
    /// A drawing by the bar times and prices of its points: one for a text, a point or a texture,
    /// two for a line, a rectangle or an ellipse (opposite corners), three for lines, four for a
    /// polygon.
    /// </summary>
    public class DrawingObject
    {
        public DrawingObject(DrawingType type)
        {
            Type = type;
        }

        public DrawingType Type { get; }

        public List<(DateTime Time, double Price)> Points { get; } = new List<(DateTime Time, double Price)>();

        public int PointsNeeded => Type switch
        {
            DrawingType.Text or DrawingType.Point or DrawingType.Texture => 1,
            DrawingType.Lines => 3,
            DrawingType.Polygon => 4,
            _ => 2
        };
    }
}
