// Stands in for the chart engine (DradaLix.Chart): the content the chart draws with.
namespace DradaLix.Chart.SystemDrawing.Contents
{
    #region using directives
    using DradaLix.Chart.Contents;
    #endregion

    public class Content : IContent
    {
        public Content()
        {
            CommonFonts = new CommonFonts();
        }

        public ICommonFonts CommonFonts { get; }
    }
}
