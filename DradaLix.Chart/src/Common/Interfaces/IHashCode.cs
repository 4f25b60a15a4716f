// Stands in for the chart engine (DradaLix.Chart): an object that carries its own hash code.
namespace DradaLix.Chart.Common.Interfaces
{
    public interface IHashCode
    {
        int HashCode { get; }
    }
}
