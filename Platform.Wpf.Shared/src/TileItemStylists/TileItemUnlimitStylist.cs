/*
 * Changes only a tile's display text and leaves its brushes as they are, so negative values can
 * read as an unlimited amount.
 */
using DradaLix.Shared.Utils;
using Platform.Wpf.Shared.Controls.Utility;
using Platform.Wpf.Shared.Extensions;
namespace Platform.Wpf.Shared.TileItemStylists
{
	public class TileItemUnlimitStylist : ITileItemStylist
	{
		private static ITileItemStylist _instance;

		public static ITileItemStylist Instance
		{
			get
			{
				return _instance ?? (_instance = new TileItemUnlimitStylist());
			}
		}

		private TileItemUnlimitStylist()
		{
		}

		public void UpdateTile(TileItem item)
		{
			double value = item.Value;
			// For example, -1 shows "Unlimited", while 0 or 5 is formatted with the tile's
			// DisplayValueFormat.
			item.DisplayValue = (value.Less(0) ? "Unlimited" : value.GetDisplayValue(item.DisplayValueFormat));
		}
	}
}
