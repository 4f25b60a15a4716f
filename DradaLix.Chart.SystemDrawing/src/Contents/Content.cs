// Stands in for the chart engine (DradaLix.Chart): the content the chart draws with.

#region using directives
using DradaLix.Chart.Contents;
using DradaLix.Chart.Contents.Textures.Interfaces;
using DradaLix.Chart.SystemDrawing.Contents.Textures;
#endregion

namespace DradaLix.Chart.SystemDrawing.Contents
{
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
