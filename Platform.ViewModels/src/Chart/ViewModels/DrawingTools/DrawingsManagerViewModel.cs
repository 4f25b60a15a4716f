/*
 * Exposes a chart's list of drawings. AddComponent takes the chart's own collection instance, so
 * drawings the chart adds or removes appear here without any copying.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using Platform.Shared.Interfaces;
using Platform.ViewModels.Chart.Models;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Chart.ViewModels.DrawingTools
{
    /// <summary>
    /// The list of the drawings on a chart (its owner).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DrawingsManagerViewModel : ReactiveObject, IComponent
    {
        #region Properties

        [Reactive]
        public ObservableCollection<DrawingToolModel> DrawingTools { get; private set; }

        #endregion

        #region Methods

        public void AddComponent(IComponent component)
        {
            if (component is IChartViewModel chart)
            {
                // The property is reactive, so a view bound before the chart was attached sees the
                // collection arrive.
                DrawingTools = chart.DrawingTools;
            }
        }

        #endregion
    }
}
