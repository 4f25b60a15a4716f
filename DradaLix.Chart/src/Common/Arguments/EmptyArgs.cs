// Stands in for the chart engine (DradaLix.Chart): an event argument with no data.
namespace DradaLix.Chart.Common.Arguments
{
    public class EmptyArgs
    {
    }
}
