using System;

using DradaLix.Platform.Models.UserInformation;

using Platform.Models;
using Platform.Shared.Constants;
using Platform.Shared.Enums;
using Platform.Shared.Models.ViewModels;
using Platform.ViewModels.ViewModels.Utility.StatusBar;

namespace Platform.ViewModels.Shell
{
    /// <summary>
    /// The main window's view model: it opens the widgets (CreateAddView), keeps the open widgets'
    /// view models and the layout's settings, and passes a typed symbol to the selected widget.
    /// </summary>
    public interface IShellViewModel : IDisposable
    {
        event Action<UserInfoRecordModel> OpenChangePasswordView;

        event CreateAddViewHandler CreateAddView;

        event Action ShowSymbolInput;

        /// <summary>
        /// The layout's settings: the window's place and size and the widgets' ids and settings.
        /// </summary>
        Platform2SettingsModel Settings { get; set; }

        IViewModelBase SelectedViewModel { get; set; }

        /// <summary>
        /// The symbol of the selected widget, or the symbol just typed over it.
        /// </summary>
        string SymbolValue { get; set; }

        /// <summary>
        /// False while the view loads a layout.
        /// </summary>
        bool IsLayoutLoaded { get; set; }

        IStatusBarViewModel StatusBarViewModel { get; }

        /// <summary>
        /// Opens a new widget of the kind under a free id (raises CreateAddView).
        /// </summary>
        void AddView(ViewsNames viewName, TradingType tradingType);

        /// <summary>
        /// The view of a widget a loaded layout names, its view model given the panel's id; null for
        /// a widget the shell does not know.
        /// </summary>
        object GetLayoutContent(ViewsNames viewName, TradingType tradingType, int id);

        void AddViewModel(IViewModelBase viewModel);

        void RemoveViewModel(IViewModelBase viewModel);

        /// <summary>
        /// The selected widget of the market takes SymbolValue as its symbol.
        /// </summary>
        void SubscribeOnSymbol(TradingType tradingType);

        /// <summary>
        /// Sends a level 2 widget's symbol to the widgets that follow symbols (the unified grids,
        /// the widgets linked to focus).
        /// </summary>
        void SubscribeOnChangeSymbolInUnifide(TradingType tradingType, string symbol);

        /// <summary>
        /// After a layout is loaded: the recreated widgets take their saved settings.
        /// </summary>
        void UpdatePlatformData();

        /// <summary>
        /// Before a layout is saved: the ids in use are those of the open widgets.
        /// </summary>
        void UpdateSettingsData();

        /// <summary>
        /// Before a layout is saved: each open widget's settings go into Settings by its id.
        /// </summary>
        void ExportSettings();

        /// <summary>
        /// True when an account holds a position in any market.
        /// </summary>
        bool CheckOpenPositions();

        /// <summary>
        /// Asks the view to open the password change for the logged-in user.
        /// </summary>
        void OpenChangePassword();
    }
}
