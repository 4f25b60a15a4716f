// Stands in for the chart engine (DradaLix.Chart): the handle images of a drawing tool.

#region using directives
using DradaLix.Chart.Graphics.Interfaces;
#endregion

namespace DradaLix.Chart.Contents.Textures.Interfaces
{
    public interface IDrawingToolPointTexture
    {
        ITexture Default { get; }

        ITexture Hovering { get; }

        ITexture Resizing { get; }
    }
}
