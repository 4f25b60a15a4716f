// Stands in for the chart engine (DradaLix.Chart): the mapping of bars and prices to pixels.

#region using directives
using System;
using System.Collections.Generic;
using DradaLix.Chart.Models;
#endregion

namespace DradaLix.Chart.Graphics.Interfaces
{
    /// <summary>
    /// The visible part of the bars. Bars stand at equal steps from left to right, so a bar's time
    /// maps to x through its index; prices map to y between the lowest and highest visible price.
    /// </summary>
    public interface IGraphicsViewport
    {
        Size Size { get; }

        /// <summary>The bars this viewport was arranged for.</summary>
        IReadOnlyList<Bar> Bars { get; }

        int FirstIndex { get; }

        int LastIndex { get; }

        int BarSpacing { get; }

        int BarsAreaWidth { get; }

        double MinPrice { get; }

        double MaxPrice { get; }

        float IndexToX(int index);

        int XToIndex(float x);

        float PriceToY(double price);

        float TimeToX(DateTime time);
    }
}
