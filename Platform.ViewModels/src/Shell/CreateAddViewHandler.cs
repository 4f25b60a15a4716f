using Platform.Shared.Constants;
using Platform.Shared.Enums;

namespace Platform.ViewModels.Shell
{
    /// <summary>
    /// Asks the shell's view to dock a widget: the view (content) goes into a new floating panel
    /// named "&lt;contentId&gt;_&lt;id&gt;" of the trading type's panel kind. Returns the widget's
    /// view model.
    /// </summary>
    public delegate object CreateAddViewHandler(ViewsNames contentId, object content, int id, TradingType tradingType);
}
