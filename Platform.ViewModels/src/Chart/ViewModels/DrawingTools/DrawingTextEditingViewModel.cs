/*
 * Backs the editor of a chart's selected text drawing. AddComponent keeps the owning chart, and
 * RemoveActiveDrawingTool forwards the removal to it.
 */
using System.ComponentModel.Composition;

using Platform.Shared.Interfaces;

using ReactiveUI;

namespace Platform.ViewModels.Chart.ViewModels.DrawingTools
{
    /// <summary>
    /// The editor of the text drawing selected on a chart (its owner).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DrawingTextEditingViewModel : ReactiveObject, IComponent
    {
        #region Properties

        private IChartViewModel Owner { get; set; }

        #endregion

        #region Methods

        public void AddComponent(IComponent component)
        {
            // Components that are not charts are ignored.
            if (component is IChartViewModel chart)
            {
                Owner = chart;
            }
        }

        public void RemoveActiveDrawingTool()
        {
            // Does nothing until a chart has been attached.
            Owner?.RemoveActiveDrawingTool();
        }

        #endregion
    }
}
