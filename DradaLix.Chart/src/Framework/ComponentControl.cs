// Stands in for the chart engine (DradaLix.Chart): the mouse state a host writes to a component.

#region using directives
using DradaLix.Chart.Enums;
using DradaLix.Chart.Graphics;
#endregion

namespace DradaLix.Chart.Framework
{
    /// <summary>
    /// Written by the host control; the component reads it on every Update.
    /// </summary>
    public class ComponentControl
    {
        /// <summary>The left button: held down, it drags the bars.</summary>
        public ButtonState MainButton { get; set; }

        public ButtonState AdditionalButton { get; set; }

        public Point CursorPosition { get; set; }

        /// <summary>Wheel notches; each one widens or narrows the bars by one pixel.</summary>
        public int ZoomingValue { get; set; }
    }
}
