// Stands in for the chart engine (DradaLix.Chart): the argument of MaxFrameRateChanged.
namespace DradaLix.Chart.Arguments
{
    public class FpsArgs
    {
        public FpsArgs(byte maxFrameRate)
        {
            MaxFrameRate = maxFrameRate;
        }

        public byte MaxFrameRate { get; }
    }
}
