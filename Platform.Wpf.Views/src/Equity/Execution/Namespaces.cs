// Namespaces the execution views (Equity/Execution, Crypto/CryptoExecution, United/Execution)
// import, none of whose types is used: Level1View imports the Level1/Level2 view-model, model and
// helper namespaces of every market, FastOrderEntryView and the crypto fast order views their
// helpers' namespaces, CryptoOrderEntryPlusView the unified level 2 models.
namespace Platform.Documents.Market
{
}

namespace Platform.Interfaces.View
{
}

namespace Platform.Shared.Extensions
{
}

namespace Platform.Shared.Helpers
{
}

namespace Platform.ViewModels.ViewModels.Level1
{
}

namespace Platform.ViewModels.ViewModels.Level2
{
}

namespace Platform.ViewModels.ViewModels.Level2.Crypto
{
}

namespace Platform.ViewModels.ViewModels.Level2.Forex
{
}

namespace Platform.ViewModels.ViewModels.Level2.Futures
{
}

namespace Platform.ViewModels.ViewModels.Level2.Unified
{
}

namespace Platform.ViewModels.Models.Level2
{
}

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Forex
{
}

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Futures
{
}

namespace Platform.ViewModels.ViewModels.Auxiliaries
{
}

namespace DradaLix.Platform.Equity.Models.Level2
{
}

namespace DradaLix.Platform.Equity.Models.Level2.Orders
{
}

namespace DradaLix.Platform.Models.Forex.Level2
{
}

namespace DradaLix.Platform.Models.Forex.Level2.Orders
{
}

namespace DradaLix.Platform.Crypto.Models.Level2
{
}

namespace DradaLix.Platform.Unified.MarketData.Level2.Model
{
}

namespace DradaLix.Shared.Extensions
{
}

namespace DradaLix.Shared.Level2Data
{
}

namespace Platform.Wpf.Utilities.Helpers
{
}

namespace Platform.Wpf.Resources.Columns.Helpers
{
}

namespace Platform.Wpf.Shared.Commands
{
}
