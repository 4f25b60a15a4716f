using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Equity.BoardView
{
    /// <summary>
    /// The settings dialog of an equity board; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IBoardViewSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BoardViewSettingsViewModel : SettingsViewModelBase, IBoardViewSettingsViewModel
    {
    }
}
