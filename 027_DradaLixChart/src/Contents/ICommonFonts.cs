// Stands in for the chart engine (DradaLix.Chart): the chart's font table.
namespace DradaLix.Chart.Contents
{
    #region using directives
    using DradaLix.Chart.Common.Fonts;
    #endregion

    public interface ICommonFonts
    {
        IFont DefaultFont { get; }
    }
}
