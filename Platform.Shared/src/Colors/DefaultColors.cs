using Platform.Shared.Models;

namespace Platform.Shared.Colors
{
    /// <summary>
    /// The colours used where the settings hold none.
    /// </summary>
    public static class DefaultColors
    {
        /// <summary>
        /// SteelBlue, (70, 130, 180): the border of the active widget.
        /// </summary>
        public static ColorModel SteelBlue => new ColorModel(new RgbColor(70, 130, 180));
    }
}
