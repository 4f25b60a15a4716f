namespace Platform.ViewModels.ViewModels.Market.Equity.BoardView
{
    using System;

    /// <summary>
    /// The settings dialog of the equity board.
    /// </summary>
    public interface IBoardViewSettingsViewModel
    {
        event Action OnClosing;
    }
}
