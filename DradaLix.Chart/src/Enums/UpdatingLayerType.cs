// Stands in for the chart engine (DradaLix.Chart): the update events a layer can be redrawn on.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// The update events a layer can be redrawn on.
    /// </summary>
    public enum UpdatingLayerType
    {
        Main,
        Additional,
        NormalTransparency,
        Print,
        Selected,
        Unused1
    }
}
