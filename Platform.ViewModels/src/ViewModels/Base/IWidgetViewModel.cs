using Platform.Shared.Models.ViewModels;

namespace Platform.ViewModels.ViewModels.Base
{
    /// <summary>
    /// A widget's view model as the shell keeps it in a layout: the shell gives it the id of its
    /// panel ("&lt;ViewsNames&gt;_&lt;id&gt;"), takes its settings when a layout is saved and hands
    /// them back when a saved layout creates the widget again.
    /// </summary>
    public interface IWidgetViewModel : IViewModelBase
    {
        /// <summary>
        /// Lets the view write its own state (grid columns, totals) into the settings, then
        /// returns them.
        /// </summary>
        object ExportSettings();

        /// <summary>
        /// Takes saved settings of this widget's kind and lets the view apply them.
        /// </summary>
        void ImportSettings(object settings);
    }
}
