// Stands in for the chart engine (DradaLix.Chart): the content the chart draws with.
namespace DradaLix.Chart.SystemDrawing.Contents
{
    #region using directives
    using DradaLix.Chart.Contents;
    using DradaLix.Chart.Contents.Textures.Interfaces;
    using DradaLix.Chart.SystemDrawing.Contents.Textures;
    #endregion

    public class Content : IContent
    {
        public Content()
        {
            CommonFonts = new CommonFonts();
            CommonTextures = new CommonTextures();
        }

        public ICommonFonts CommonFonts { get; }

        public ICommonTextures CommonTextures { get; }
    }
}
