// Stands in for the chart engine (DradaLix.Chart): the arrow drawn on ruler flags.

#region using directives
using DradaLix.Chart.Graphics.Interfaces;
#endregion

namespace DradaLix.Chart.Contents.Textures.Interfaces
{
    public interface IRulerFlagTexture
    {
        ITexture HorizontalFlagArrow { get; }
    }
}
