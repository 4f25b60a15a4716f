// Stands in for the chart engine (DradaLix.Chart): the content (fonts, textures) a chart draws with.

#region using directives
using DradaLix.Chart.Contents.Textures.Interfaces;
#endregion

namespace DradaLix.Chart.Contents
{
    public interface IContent
    {
        ICommonFonts CommonFonts { get; }

        ICommonTextures CommonTextures { get; }
    }
}
