// Stands in for the chart engine (DradaLix.Chart): a font named by its key in the font table.
namespace DradaLix.Chart.Common.Fonts
{
    public class Font : IFont
    {
        public Font(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
