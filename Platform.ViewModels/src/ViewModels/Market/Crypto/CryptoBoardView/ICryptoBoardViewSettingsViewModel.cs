using System;

namespace Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView
{
    /// <summary>
    /// The settings dialog of the crypto board.
    /// </summary>
    public interface ICryptoBoardViewSettingsViewModel
    {
        event Action OnClosing;
    }
}
