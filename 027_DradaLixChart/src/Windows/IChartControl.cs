// Stands in for the chart engine (DradaLix.Chart): the control that hosts a chart component.
namespace DradaLix.Chart.Windows
{
    #region using directives
    using System;
    using DradaLix.Chart.Arguments;
    using DradaLix.Chart.Interfaces;
    #endregion

    public interface IChartControl
    {
        IChartComponent Component { get; }

        string ContentLocation { get; set; }

        IScreenshot Screenshot { get; }

        IObservable<ComponentArgs> ComponentInitialized { get; }

        void UpdateGraphics();
    }
}
