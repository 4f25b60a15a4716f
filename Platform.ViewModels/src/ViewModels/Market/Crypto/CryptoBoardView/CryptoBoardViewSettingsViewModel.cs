using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView
{
    /// <summary>
    /// The settings dialog of a crypto board; one per widget (NonShared).
    /// </summary>
    [Export(typeof(ICryptoBoardViewSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoBoardViewSettingsViewModel : SettingsViewModelBase, ICryptoBoardViewSettingsViewModel
    {
    }
}
