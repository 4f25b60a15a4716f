/*
 * Docking manager that restores layouts through PlatformSerializationController and supplies the
 * four platform panel types through virtual factories. The controller calls these factories when a
 * saved item names one of those types.
 */
using DevExpress.Utils.Serializing.Helpers;
using DevExpress.Xpf.Docking;
using Platform.Wpf.Shared;
using Platform.Wpf.Shared.Layout;
using Platform.Wpf.Shared.Serialization;

namespace Platform.Wpf.Shared.Layout
{
	public class PlatformLayoutManager : DockLayoutManager
	{
		protected override ISerializationController CreateSerializationController() =>
			new PlatformSerializationController(this);

		/// <summary>
		/// Subclasses can override these to return derived panels during restore.
		/// </summary>
		protected internal virtual EquityLayoutPanel CreateEquityPanel() => new EquityLayoutPanel();


		protected internal virtual CryptoLayoutPanel CreateCryptoPanel() => new CryptoLayoutPanel();


		protected internal virtual FuturesLayoutPanel CreateFuturesPanel() => new FuturesLayoutPanel();


		protected internal virtual UtilityLayoutPanel CreateUtilityPanel() => new UtilityLayoutPanel();

	}
}
