// Namespaces the files import, none of whose types is used: CryptoExecutionDataEngine imports
// DradaLix.Platform.Crypto.Interfaces.Execution (ICryptoActivityService is in
// DradaLix.Platform.Crypto.Execution), CryptoMarketDataEngine and CryptoAccountInfoRecordModel
// DradaLix.Platform.Utils.
namespace DradaLix.Platform.Crypto.Interfaces.Execution
{
}

namespace DradaLix.Platform.Utils
{
}
