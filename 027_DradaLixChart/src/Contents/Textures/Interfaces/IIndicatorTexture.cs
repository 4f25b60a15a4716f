// Stands in for the chart engine (DradaLix.Chart): the settings icon drawn for an indicator.
namespace DradaLix.Chart.Contents.Textures.Interfaces
{
    #region using directives
    using DradaLix.Chart.Graphics.Interfaces;
    #endregion

    public interface IIndicatorTexture
    {
        ITexture SettingIcon { get; }
    }
}
