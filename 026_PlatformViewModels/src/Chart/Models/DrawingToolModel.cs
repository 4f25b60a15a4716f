using DradaLix.Chart.Models;

using Platform.ViewModels.Chart.Enums;

using ReactiveUI;

namespace Platform.ViewModels.Chart.Models
{
    /// <summary>
    /// A drawing placed on a chart, and the chart component's drawing it stands for.
    /// </summary>
    public class DrawingToolModel : ReactiveObject
    {
        #region Constructors

        public DrawingToolModel(DrawingToolType type, DrawingObject drawingObject)
        {
            Type = type;
            DrawingObject = drawingObject;
        }

        #endregion

        #region Properties

        public DrawingToolType Type { get; }

        public DrawingObject DrawingObject { get; }

        /// <summary>
        /// A closed shape, edited with a fill as well as a line.
        /// </summary>
        public bool IsFill => Type == DrawingToolType.Rectangle || Type == DrawingToolType.Ellipse || Type == DrawingToolType.Polygon;

        #endregion
    }
}
