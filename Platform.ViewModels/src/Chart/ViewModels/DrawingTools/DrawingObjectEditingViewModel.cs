/*
 * Backs the editor of a chart's selected drawing. AddComponent attaches the owning chart and keeps
 * IsFill in step with its active drawing tool. RemoveActiveDrawingTool forwards to that chart, and
 * Dispose ends the subscription.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;

using Platform.Shared.Interfaces;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Chart.ViewModels.DrawingTools
{
    /// <summary>
    /// The editor of the drawing selected on a chart (its owner).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DrawingObjectEditingViewModel : ReactiveObject, IComponent, IDisposable
    {
        #region Fields

        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        #endregion

        #region Properties

        /// <summary>
        /// The selected drawing is a closed shape, edited with its fill.
        /// </summary>
        [Reactive]
        public bool IsFill { get; private set; }

        private IChartViewModel Owner { get; set; }

        #endregion

        #region Methods

        public void AddComponent(IComponent component)
        {
            // Components that are not charts are ignored.
            if (component is IChartViewModel chart)
            {
                Owner = chart;
                // No active tool gives false.
                _subscriptions.Add(chart.WhenAnyValue(x => x.ActiveDrawingTool).Subscribe(drawingTool => IsFill = drawingTool?.IsFill == true));
            }
        }

        public void RemoveActiveDrawingTool()
        {
            // Does nothing until a chart has been attached.
            Owner?.RemoveActiveDrawingTool();
        }

        public void Dispose()
        {
            // Ends the watch on the chart's active tool, so IsFill stops following it.
            _subscriptions.Dispose();
        }

        #endregion
    }
}
