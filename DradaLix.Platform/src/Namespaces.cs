// Namespaces the files import, none of whose types is used: SessionManager imports
// DradaLix.Framework.Equity and DradaLix.Framework.Crypto (the session's client getters are in
// DradaLix.Framework), CloneableExtension the view model namespaces of the activity and orders
// views (the view models are in Platform.ViewModels).
namespace DradaLix.Framework.Equity
{
}

namespace DradaLix.Framework.Crypto
{
}

namespace DradaLix.Platform.ViewModels.ActivityData
{
}

namespace DradaLix.Platform.ViewModels.Orders
{
}
