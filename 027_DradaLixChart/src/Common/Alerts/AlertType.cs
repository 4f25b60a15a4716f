// Stands in for the chart engine (DradaLix.Chart): the kind of a chart alert.
namespace DradaLix.Chart.Common.Alerts
{
    /// <summary>
    /// Only Intangible (an alert that sends no order) is named by the code.
    /// </summary>
    public enum AlertType
    {
        Intangible
    }
}
