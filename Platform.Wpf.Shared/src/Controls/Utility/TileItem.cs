using System.Windows.Media;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.Wpf.Shared.Controls.Utility
{
    /// <summary>
    /// One dashboard tile: the value it shows, the text made from it and the brushes a tile
    /// stylist picks for it.
    /// </summary>
    public class TileItem : ReactiveObject
    {
        #region Properties

        [Reactive]
        public double Value { get; set; }

        /// <summary>
        /// The format the stylists apply to <see cref="Value"/>.
        /// </summary>
        [Reactive]
        public string DisplayValueFormat { get; set; }

        [Reactive]
        public string DisplayValue { get; set; }

        [Reactive]
        public Brush TileBackground { get; set; }

        [Reactive]
        public Brush TileBorderBrush { get; set; }

        [Reactive]
        public Brush TileUpperBorderBrush { get; set; }

        #endregion
    }
}
