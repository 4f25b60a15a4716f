/*
 * Sets a tile's colors and display text from the sign of its value. Zero or NaN gets a dark
 * neutral scheme, positive values get green, and negative values get red. For nonzero values the
 * border and the upper border share the bright color. The private constructor means tiles share
 * the one instance, created lazily by Instance.
 */
using DradaLix.Shared.Utils;
using Platform.Wpf.Shared.Controls.Utility;
using Platform.Wpf.Shared.Extensions;
using System.Windows.Media;
namespace Platform.Wpf.Shared.TileItemStylists
{
	public class TileItemColorStylist : ITileItemStylist
	{
		private static ITileItemStylist _instance;

		public static ITileItemStylist Instance
		{
			get
			{
				return _instance ?? (_instance = new TileItemColorStylist());
			}
		}

		private TileItemColorStylist()
		{
		}

		public void UpdateTile(TileItem item)
		{
			double value = item.Value;
			Color color, color2, color3;
			// NaN is grouped with zero so it gets the neutral scheme instead of being treated as
			// signed.
			if (value.Equal(0) || double.IsNaN(value))
			{
				color = Color.FromRgb(21, 22, 32);
				color2 = Color.FromRgb(79, 79, 94);
				color3 = Color.FromRgb(0, 0, 0);
			}
			else if (value.Greater(0))
			{
				color = Color.FromRgb(20, 115, 30);
				color2 = (color3 = Color.FromRgb(0, 255, 0));
			}
			else
			{
				color = Color.FromRgb(100, 20, 30);
				color2 = (color3 = Color.FromRgb(255, 0, 0));
			}
			// New brushes are built on every call, so each update replaces the tile's previous
			// brushes.
			item.TileBackground = new SolidColorBrush(color);
			item.TileBorderBrush = new SolidColorBrush(color2);
			item.TileUpperBorderBrush = new SolidColorBrush(color3);
			item.DisplayValue = value.GetDisplayValue(item.DisplayValueFormat);
		}
	}
}
