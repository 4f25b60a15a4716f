namespace Platform.ViewModels.Chart.Models
{
    using Platform.ViewModels.Chart.Enums;

    using ReactiveUI;

    /// <summary>
    /// A drawing placed on a chart.
    /// </summary>
    public class DrawingToolModel : ReactiveObject
    {
        #region Constructors

        public DrawingToolModel(DrawingToolType type)
        {
            Type = type;
        }

        #endregion

        #region Properties

        public DrawingToolType Type { get; }

        /// <summary>
        /// A closed shape, edited with a fill as well as a line.
        /// </summary>
        public bool IsFill => Type == DrawingToolType.Rectangle || Type == DrawingToolType.Ellipse || Type == DrawingToolType.Polygon;

        #endregion
    }
}
