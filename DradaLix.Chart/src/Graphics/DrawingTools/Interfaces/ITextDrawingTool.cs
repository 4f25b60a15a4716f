// Stands in for the chart engine (DradaLix.Chart): the text painter.

#region using directives
using DradaLix.Chart.Common.Fonts;
using DradaLix.Chart.TextAligns;
using Color = DradaLix.Chart.Common.Color;
#endregion

namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    /// <summary>
    /// Text is described either by an IFont with a float point size or by a TextStyle; the
    /// overloads without a TextAlign leave alignment to the implementation.
    /// </summary>
    public interface ITextDrawingTool
    {
        void Draw(IFont font, float point, string text, Point position, Color color);

        void Draw(IFont font, float point, string text, Point position, Color color, TextAlign textAlign);

        void Draw(TextStyle textStyle, string text, Point position, Color color);

        void Draw(TextStyle textStyle, string text, Point position, Color color, TextAlign textAlign);

        /// <summary>
        /// The measuring methods take the same font inputs as Draw and return an int, so pass them
        /// the same font arguments as the matching Draw call when laying text out.
        /// </summary>
        int GetWidth(IFont font, float point, string text);

        int GetWidth(TextStyle textStyle, string text);

        int GetHeight(IFont font, float point, string text);

        int GetHeight(TextStyle textStyle, string text);
    }
}
