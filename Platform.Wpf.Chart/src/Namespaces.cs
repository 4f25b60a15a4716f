// Namespaces the views import, none of whose types is used: ChartView imports
// Platform.Wpf.Chart.Views.Alerts.AlertView (its alert views are in ...Views.Alerts), the alert
// manager and add-alert views Platform.Wpf.Shared.Controls.Images, CryptoChartView
// Platform.Localization.Events.
namespace Platform.Wpf.Chart.Views.Alerts.AlertView
{
}

namespace Platform.Wpf.Shared.Controls.Images
{
}

namespace Platform.Localization.Events
{
}
