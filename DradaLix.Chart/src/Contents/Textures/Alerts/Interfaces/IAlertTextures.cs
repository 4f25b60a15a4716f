// Stands in for the chart engine (DradaLix.Chart): the texture sets of the alert marks.
namespace DradaLix.Chart.Contents.Textures.Alerts.Interfaces
{
    public interface IAlertTextures
    {
        IAlertTexture Default { get; }

        IAlertTexture Order { get; }

        IAlertTexture Position { get; }
    }
}
