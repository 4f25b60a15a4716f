// Namespaces the equity market views import, none of whose types is used: Level2SettingsView
// imports the resources' languages and the shared utilities, Level2Grid the views' managers,
// TimeAndSalePlusView the shared user controls.
namespace Platform.Wpf.Resources.Languages
{
}

namespace Platform.Wpf.Shared.Utilities
{
}

namespace Platform.Wpf.Views.Managers
{
}

namespace Platform.Wpf.Shared.UserControls
{
}
