// Namespaces the files import, none of whose types is used: both hotkey view models import
// DradaLix.Framework.Wpf.Shared.Mvvm (their base is ReactiveObject), PlatformHotKeysViewModel
// also DradaLix.Platform.Settings.
namespace DradaLix.Framework.Wpf.Shared.Mvvm
{
}

namespace DradaLix.Platform.Settings
{
}
