// Stands in for the chart engine (DradaLix.Chart): every texture set a chart draws with.

#region using directives
using DradaLix.Chart.Contents.Textures.Alerts.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
#endregion

namespace DradaLix.Chart.Contents.Textures.Interfaces
{
    public interface ICommonTextures
    {
        IRulerFlagTexture RulerFlags { get; }

        IAlertTextures Alerts { get; }

        IDrawingToolPointTexture DrawingToolPoints { get; }

        IIndicatorTexture Indicator { get; }

        ITexture Logo { get; }
    }
}
