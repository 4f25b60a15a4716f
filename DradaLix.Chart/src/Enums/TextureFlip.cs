// Stands in for the chart engine (DradaLix.Chart): how a texture is mirrored.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// How a texture is mirrored.
    /// </summary>
    public enum TextureFlip
    {
        None,
        Horizontal,
        Vertical
    }
}
