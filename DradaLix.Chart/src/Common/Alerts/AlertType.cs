// Stands in for the chart engine (DradaLix.Chart): the kind of a chart alert.
namespace DradaLix.Chart.Common.Alerts
{
    /// <summary>
    /// What a chart alert does when the price reaches it: Intangible only tells the user; Buy and
    /// Sell also send an order of the alert's shares to its destination. The equity and crypto
    /// alerts both use this one enum.
    /// </summary>
    public enum AlertType
    {
        Intangible,
        Buy,
        Sell
    }
}
