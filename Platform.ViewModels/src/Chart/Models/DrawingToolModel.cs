using DradaLix.Chart.Enums;
using DradaLix.Chart.Models;

using ReactiveUI;

namespace Platform.ViewModels.Chart.Models
{
    /// <summary>
    /// A drawing placed on a chart, and the chart component's drawing it stands for.
    /// </summary>
    public class DrawingToolModel : ReactiveObject
    {
        #region Constructors

        public DrawingToolModel(DrawingType type, DrawingObject drawingObject)
        {
            Type = type;
            DrawingObject = drawingObject;
        }

        #endregion

        #region Properties

        public DrawingType Type { get; }

        public DrawingObject DrawingObject { get; }

        /// <summary>
        /// A closed shape, edited with a fill as well as a line.
        /// </summary>
        public bool IsFill => Type == DrawingType.Rectangle || Type == DrawingType.Ellipse || Type == DrawingType.Polygon;

        #endregion
    }
}
