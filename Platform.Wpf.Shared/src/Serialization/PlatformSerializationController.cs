/*
 * Rebuilds saved layout items by mapping a stored type name to the matching PlatformLayoutManager
 * factory. Any other name goes to the base controller.
 */
using DevExpress.Utils.Serializing.Helpers;
using DevExpress.Xpf.Docking;
using Platform.Wpf.Shared;
using Platform.Wpf.Shared.Layout;

namespace Platform.Wpf.Shared.Serialization
{
	internal class PlatformSerializationController : SerializationController
	{
		public PlatformSerializationController(DockLayoutManager container) : base(container)
		{
		}

		/// <summary>
		/// Matching uses only the short class name, so "EquityLayoutPanel" calls CreateEquityPanel.
		/// On a match the container is cast to PlatformLayoutManager, so it must be one.
		/// </summary>
		protected override BaseLayoutItem CreateItemByType(XtraPropertyInfo info, string typeStr)
		{
			if (typeStr == typeof(EquityLayoutPanel).Name)
			{
				return ((PlatformLayoutManager)Container).CreateEquityPanel();
			}

			if (typeStr == typeof(CryptoLayoutPanel).Name)
			{
				return ((PlatformLayoutManager)Container).CreateCryptoPanel();
			}

			if (typeStr == typeof(FuturesLayoutPanel).Name)
			{
				return ((PlatformLayoutManager)Container).CreateFuturesPanel();
			}

			if (typeStr == typeof(UtilityLayoutPanel).Name)
			{
				return ((PlatformLayoutManager)Container).CreateUtilityPanel();
			}

			return base.CreateItemByType(info, typeStr);
		}
	}
}
