// Stands in for the chart engine (DradaLix.Chart): the argument of ComponentInitialized.
namespace DradaLix.Chart.Arguments
{
    public class ComponentArgs
    {
        public ComponentArgs(IChartComponent component)
        {
            Component = component;
        }

        public IChartComponent Component { get; }
    }
}
