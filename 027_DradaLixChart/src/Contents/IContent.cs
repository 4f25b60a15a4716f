// Stands in for the chart engine (DradaLix.Chart): the content (fonts) a chart draws with.
namespace DradaLix.Chart.Contents
{
    public interface IContent
    {
        ICommonFonts CommonFonts { get; }
    }
}
