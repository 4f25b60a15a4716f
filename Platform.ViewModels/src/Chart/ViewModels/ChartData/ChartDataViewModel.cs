using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using DradaLix.Chart.Models;

using Platform.Shared.Interfaces;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Chart.ViewModels.ChartData
{
    /// <summary>
    /// The data window of a chart: the open, high, low, close and volume of its bars, newest
    /// first.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChartDataViewModel : ReactiveObject, IComponent, IDisposable
    {
        #region Fields

        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        #endregion

        #region Constructors

        public ChartDataViewModel()
        {
            Bars = Array.Empty<Bar>();
        }

        #endregion

        #region Properties

        [Reactive]
        public IReadOnlyList<Bar> Bars { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the bars of the chart it is attached to.
        /// </summary>
        public void AddComponent(IComponent component)
        {
            if (component is IChartViewModel chart)
            {
                _subscriptions.Add(chart.WhenAnyValue(x => x.Bars).Subscribe(bars => Bars = bars.Reverse().ToList()));
            }
        }

        public void Dispose()
        {
            _subscriptions.Dispose();
        }

        #endregion
    }
}
