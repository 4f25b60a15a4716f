// Stands in for the chart engine (DradaLix.Chart): the control that hosts a chart component.

#region using directives
using System;
using DradaLix.Chart.Arguments;
using DradaLix.Chart.Interfaces;
#endregion

namespace DradaLix.Chart.Windows
{
    public interface IChartControl
    {
        IChartComponent Component { get; }

        string ContentLocation { get; set; }

        IScreenshot Screenshot { get; }

        IObservable<ComponentArgs> ComponentInitialized { get; }

        void UpdateGraphics();
    }
}
