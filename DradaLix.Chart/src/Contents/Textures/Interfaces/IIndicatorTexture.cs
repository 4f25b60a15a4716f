// Stands in for the chart engine (DradaLix.Chart): the settings icon drawn for an indicator.

#region using directives
using DradaLix.Chart.Graphics.Interfaces;
#endregion

namespace DradaLix.Chart.Contents.Textures.Interfaces
{
    public interface IIndicatorTexture
    {
        ITexture SettingIcon { get; }
    }
}
