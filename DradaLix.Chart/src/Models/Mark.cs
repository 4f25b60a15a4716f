// Stands in for the chart engine (DradaLix.Chart): a price mark on a chart.

#region using directives
using DradaLix.Chart.Enums;
#endregion

namespace DradaLix.Chart.Models
{
    public class Mark
    {
        public Mark(MarkType type, double price)
        {
            Type = type;
            Price = price;
        }

        public MarkType Type { get; }

        public double Price { get; }
    }
}
