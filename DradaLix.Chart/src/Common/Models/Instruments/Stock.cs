// Stands in for the chart engine (DradaLix.Chart): the instrument a chart shows.
namespace DradaLix.Chart.Common.Models.Instruments
{
    public class Stock
    {
        public Stock(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; }
    }
}
