// Stands in for the chart engine (DradaLix.Chart): the arrow drawn on ruler flags.
namespace DradaLix.Chart.Contents.Textures.Interfaces
{
    #region using directives
    using DradaLix.Chart.Graphics.Interfaces;
    #endregion

    public interface IRulerFlagTexture
    {
        ITexture HorizontalFlagArrow { get; }
    }
}
