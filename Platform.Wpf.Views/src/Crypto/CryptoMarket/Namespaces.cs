// Namespaces the crypto market views import, none of whose types is used: CryptoOrderBookSettingsView
// and CryptoTimeAndSaleView import Fody's PropertyChanged, ReactiveProperty's Reactive.Bindings, the
// Blend interactivity, the shared interfaces, chart enums and crypto market models.
namespace PropertyChanged
{
}

namespace Reactive.Bindings
{
}

namespace System.Windows.Interactivity
{
}

namespace Platform.Wpf.Shared.Interfaces
{
}

namespace Platform.Shared.Chart.Enums
{
}

namespace Platform.Shared.Models.Market.Crypto
{
}
