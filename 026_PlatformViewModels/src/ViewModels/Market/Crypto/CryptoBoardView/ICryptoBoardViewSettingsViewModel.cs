namespace Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView
{
    using System;

    /// <summary>
    /// The settings dialog of the crypto board.
    /// </summary>
    public interface ICryptoBoardViewSettingsViewModel
    {
        event Action OnClosing;
    }
}
