// Stands in for the chart engine (DradaLix.Chart): the chart's font table.

#region using directives
using DradaLix.Chart.Common.Fonts;
#endregion

namespace DradaLix.Chart.Contents
{
    public interface ICommonFonts
    {
        IFont DefaultFont { get; }
    }
}
