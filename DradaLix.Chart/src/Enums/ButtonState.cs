// Stands in for the chart engine (DradaLix.Chart): the state of a mouse button.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// The state of a mouse button.
    /// </summary>
    public enum ButtonState
    {
        Released,
        Pressed
    }
}
