// Stands in for the chart engine (DradaLix.Chart): draws one kind of chart content.
namespace DradaLix.Chart.Services.Interfaces
{
    #region using directives
    using DradaLix.Chart.Services.DataContracts;
    #endregion

    public interface IRenderingsService
    {
        void Draw(RenderingType renderingType);
    }
}
