namespace Platform.ViewModels.ViewModels.Market.Equity.BoardView
{
    using System.ComponentModel.Composition;

    using Platform.ViewModels.ViewModels.Base;

    /// <summary>
    /// The settings dialog of an equity board; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IBoardViewSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BoardViewSettingsViewModel : SettingsViewModelBase, IBoardViewSettingsViewModel
    {
    }
}
