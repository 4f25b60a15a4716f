// Stands in for the chart engine (DradaLix.Chart): the images of one kind of alert mark.

#region using directives
using DradaLix.Chart.Graphics.Interfaces;
#endregion

namespace DradaLix.Chart.Contents.Textures.Alerts.Interfaces
{
    public interface IAlertTexture
    {
        ITexture Background { get; }

        ITexture Icon { get; }

        ITexture RemovingBackground { get; }

        ITexture RemovingIcon { get; }
    }
}
