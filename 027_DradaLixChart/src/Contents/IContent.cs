// Stands in for the chart engine (DradaLix.Chart): the content (fonts, textures) a chart draws with.
namespace DradaLix.Chart.Contents
{
    #region using directives
    using DradaLix.Chart.Contents.Textures.Interfaces;
    #endregion

    public interface IContent
    {
        ICommonFonts CommonFonts { get; }

        ICommonTextures CommonTextures { get; }
    }
}
