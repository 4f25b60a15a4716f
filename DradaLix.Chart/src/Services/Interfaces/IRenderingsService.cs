// Stands in for the chart engine (DradaLix.Chart): draws one kind of chart content.

#region using directives
using DradaLix.Chart.Services.DataContracts;
#endregion

namespace DradaLix.Chart.Services.Interfaces
{
    public interface IRenderingsService
    {
        void Draw(RenderingType renderingType);
    }
}
