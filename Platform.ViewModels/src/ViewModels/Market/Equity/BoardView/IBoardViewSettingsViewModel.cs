using System;

namespace Platform.ViewModels.ViewModels.Market.Equity.BoardView
{
    /// <summary>
    /// The settings dialog of the equity board.
    /// </summary>
    public interface IBoardViewSettingsViewModel
    {
        event Action OnClosing;
    }
}
