// Stands in for the chart engine (DradaLix.Chart): a price mark on a chart.
namespace DradaLix.Chart.Models
{
    #region using directives
    using DradaLix.Chart.Enums;
    #endregion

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
