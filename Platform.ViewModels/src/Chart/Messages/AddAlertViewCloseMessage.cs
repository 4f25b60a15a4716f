using Platform.Shared.Enums;

namespace Platform.ViewModels.Chart.Messages
{
    /// <summary>
    /// Sent when a chart closes: the add-alert windows of its market close too.
    /// </summary>
    public class AddAlertViewCloseMessage
    {
        public TradingType Type { get; set; }
    }
}
