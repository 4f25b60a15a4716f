/*
 * Contract for objects that update a given TileItem, one per call.
 */
using Platform.Wpf.Shared.Controls.Utility;

namespace Platform.Wpf.Shared.TileItemStylists
{
    public interface ITileItemStylist
    {
        void UpdateTile(TileItem item);
    }
}
