/*
 * Hosts the main trading window, a DevExpress dock manager whose floating panels wrap widget views
 * that the shell view model supplies, along with menu handlers, hotkeys and layout persistence.
 * When the view model raises CreateAddView, the view wraps the returned control in a LayoutPanel
 * subclass for its trading type, places it in a new FloatGroup, and registers a close command that
 * unwinds the widget. At startup a layout file is loaded after a short delay, and on close it is
 * written back. That file holds the serialized platform settings, a separator line, then the dock
 * manager's own layout, and loading rebuilds each panel's content from the panel's name. Closing
 * asks for confirmation, saves the layout, tears everything down and ends the process.
 */
using DevExpress.Xpf.Docking;
using DradaLix.Platform.Models.UserInformation;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Models;
using Platform.Shared.Colors;
using Platform.Shared.Constants;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Managers;
using Platform.Shared.Models;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Services;
using Platform.Shared.Settings.Global;
using Platform.ViewModels.Shell;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Management.UserManagement.PasswordChange;
using Platform.ViewModels.ViewModels.Utility.StatusBar;
using Platform.Wpf.Chart.Views.Alerts;
using Platform.Wpf.Shared;
using Platform.Wpf.Shared.Controls;
using Platform.Wpf.Shared.Controls.PlatformMessageBox;
using Platform.Wpf.Shared.Controls.Utility;
using Platform.Wpf.Shared.Factories;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.Layout;
using Platform.Wpf.Views.Crypto.CryptoMarket.CryptoBoardView;
using Platform.Wpf.Views.Equity.Management.UserManagement;
using Platform.Wpf.Views.Equity.Market.Level2;
using Platform.Wpf.Views.StatusBar;
using Platform.Wpf.Views.Utility.AboutPage;
using Platform.Wpf.Views.Utility.Hotkeys.Custom;
using Platform.Wpf.Views.Utility.Hotkeys.Default;
using Platform.Wpf.Views.Utility.Preferences;
using Platform.Wpf.Views.Utility.Slots;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;
using ContentItem = DevExpress.Xpf.Docking.ContentItem;
using FlowDirection = System.Windows.FlowDirection;
using FloatingPaneWindow = DevExpress.Xpf.Docking.Platform.FloatingPaneWindow;
using LayoutHelper = DevExpress.Xpf.Core.Native.LayoutHelper;
using LayoutPanel = DevExpress.Xpf.Docking.LayoutPanel;
using LocalizationResources = Platform.Localization.Properties.Resources;
using Point = System.Windows.Point;
using ScreenHelper = DevExpress.Xpf.Core.Native.ScreenHelper;

namespace Platform.Wpf.Shell
{
    [Export(typeof(IViewFor<IShellViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ShellView : IViewFor<IShellViewModel>, IActivatableView, ILocalizable
    {
        #region Const

        /// <summary>
        /// Joins a view name and an instance number into a panel's Name; for example,
        /// AccountSummary and 3 give "AccountSummary_3". PopulateLayoutWithViews splits on this
        /// delimiter to recover both parts after a layout is restored.
        /// </summary>
        public const string ContentIdDelimiter     = "_";
        /// <summary>
        /// CalculateNewWindowPosition adds this step to FloatingLeft on each call and wraps to
        /// InitialFloatingLeft once it reaches MaxFloatingLeft. New float groups therefore cycle
        /// through (0,0), (25,25), (50,50) and (75,75).
        /// </summary>
        private const  int    NewViewLocationChangeStep = 25;
        private const  int    MaxFloatingLeft            = 100;
        private const  int    InitialFloatingLeft        = 0;
        /// <summary>
        /// Marks the line in a .lay file where the settings XML ends and the dock manager layout
        /// begins. SaveLayout writes it on a line of its own, and WriteSettingsToStream stops
        /// reading when it reaches it.
        /// </summary>
        private const string LayoutSeparator    = "LayoutSettingsSeparator";
        /// <summary>
        /// These stock layouts ship in StockLayoutDirectoryPath and are mirrored into
        /// LayoutsDirectoryPath by CopyDefaultLayoutsToLayoutsDirectory. DefaultLayoutFile is also
        /// the startup fallback when no per-user layout exists yet.
        /// </summary>
        private const string DefaultLayoutFile  = "DefaultLayout.lay";
        private const string DefaultEquityLayoutFile = "DefaultEquityLayout.lay";
        private const string DefaultCryptoLayoutFile  = "DefaultCryptoLayout.lay";
        private const string NewLayoutFile     = "NewLayout.lay";

        private static string InstanceLayoutFilePath
        {
            // The per-user layout, saved on every close and loaded on the next start, kept in the
            // platform's documents folder.
            get { return Shared.Constants.PlatformConstants.PlatformMyDocumentsPath + "\\Layout.lay"; }
        }

        private static string LayoutsDirectoryPath
        {
            // The folder the load and save dialogs open in; it is created on demand before either
            // dialog is shown.
            get { return Shared.Constants.PlatformConstants.PlatformMyDocumentsPath + "\\Layouts"; }
        }

        private static string StockLayoutDirectoryPath
        {
            // The path ends with a separator, so Path.Combine only has to append the file name.
            get { return Shared.Constants.PlatformConstants.AssemblyDirectory + "\\Content\\DefaultLayouts\\"; }
        }

        /// <summary>
        /// UpdateWindowMargin applies this margin to ShellViewMainGrid while the window is
        /// maximized, and NormalStateThickness restores a zero margin. Each getter builds a new
        /// Thickness on every read.
        /// </summary>
        private Thickness MaximizedStateThickness
        {
            get { return new Thickness(7.0); }
        }

        private Thickness NormalStateThickness
        {
            get { return new Thickness(0.0); }
        }

        #endregion

        #region Fields

        private readonly INotificationService                                      _notificationService;
        /// <summary>
        /// Close(bool) sets this flag so that ShellView_OnClosing skips the confirmation prompt for
        /// that close.
        /// </summary>
        private          bool                                                      _ignoreClosingEvent;
        private readonly OrdersExecutor                                            _equityOrdersExecutor;
        private readonly CryptoOrdersExecutor                                      _cryptoOrdersExecutor;
        /// <summary>
        /// ClearHotKeys strips the input gestures of each command in this list during teardown,
        /// then empties the list.
        /// </summary>
        private          List<RoutedCommand>                                       Commands { get; } =
            new List<RoutedCommand>();
        private IViewFor<IChangePasswordViewModel> PasswordChangeView { get; set; }

        /// <summary>
        /// Exported through MEF so that other parts can import this window's dock manager.
        /// </summary>
        [Export(typeof(DevExpress.Xpf.Docking.DockLayoutManager))]
        public DevExpress.Xpf.Docking.DockLayoutManager DockManager
        {
            get { return this.PlatformDockManager; }
        }

        /// <summary>
        /// Starts above MaxFloatingLeft, so the first CalculateNewWindowPosition call wraps it to 0
        /// and the first new widget floats at (0,0).
        /// </summary>
        private int FloatingLeft { get; set; } = 500;

        public IStatusBarViewModel StatusBarViewModel { get; set; }
        public IShellViewModel     ViewModel          { get; set; }

        /// <summary>
        /// Implements IViewFor's untyped view model on top of the typed property. The setter casts,
        /// so a value that is not an IShellViewModel throws InvalidCastException, while null passes
        /// through.
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (IShellViewModel)value; }
        }

        /// <summary>
        /// A single symbol input window serves the shell for its whole lifetime. It is initialized
        /// asynchronously after construction and closed in ShellView_OnClosed.
        /// </summary>
        private SymbolInputView SymbolInputView { get; } =
            new SymbolInputView();

        /// <summary>
        /// Holds the Rx subscriptions made in InitializeSubscriptionsAndEvents, so disposing it in
        /// RemoveEventsSubscriptions ends all of them at once.
        /// </summary>
        private CompositeDisposable Subscriptions { get; } = new CompositeDisposable();

        /// <summary>
        /// Each utility window property holds the latest instance. Its Open...OnClick handler
        /// closes the previous instance before creating a new one, and CloseOpenedUtilityWindows
        /// closes whatever is still open at shutdown.
        /// </summary>
        private PreferencesView PreferencesView { get; set; }

        private AboutPageView AboutWindow { get; set; }

        private HotkeysView HotKeysView { get; set; }
        private CustomHotkeysView CustomHotKeysView { get; set; }
        
        private SlotsManagerView SlotsManagerView { get; set; }

        private LayoutPanel LayoutPanel { get; set; }

        /// <summary>
        /// The current border settings for the active widget. UpdateWidgetBorder sets them from the
        /// view settings, and MarkNewWidgetAsActive, UpdateLayoutsBorderWidth and layout population
        /// apply them.
        /// </summary>
        private ColorModel WidgetBorderColor { get; set; }
        private Thickness WidgetBorderThickness { get; set; }

        #endregion

        /// <summary>
        /// InitializeComponent must run before anything touches named elements such as
        /// PlatformDockManager. After it, the constructor wires view-model, Rx and dock manager
        /// events, and only then starts the asynchronous layout load.
        /// </summary>
        [ImportingConstructor]
        public ShellView(
            IShellViewModel                                             viewModel,
            INotificationService                                        notificationService,
            IStatusBarViewModel                                         statusBarViewModel,
            IViewFor<Platform.ViewModels.ViewModels.Management.UserManagement.PasswordChange.IChangePasswordViewModel> passwordChangeView,
            OrdersExecutor equityOrdersExecutor,
            CryptoOrdersExecutor                                        cryptoOrdersExecutor)
        {
            // A static DevExpress switch, so it affects every grid in the process, not just this
            // window.
            DevExpress.Xpf.Core.DXGridDataController.DisableThreadingProblemsDetection = true;

            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.Manual;

            // Centres the window on the primary screen using the Width and Height from XAML. A
            // loaded layout later overrides this through UpdateMainWindow.
            this.Left = (System.Windows.SystemParameters.PrimaryScreenWidth / 2) - (this.Width  / 2);
            this.Top  = (System.Windows.SystemParameters.PrimaryScreenHeight / 2) - (this.Height / 2);

            // The DataContext is the shell view model itself, so XAML bindings resolve against it.
            ViewModel               = viewModel;
            DataContext             = ViewModel;
            _notificationService    = notificationService;
            StatusBarViewModel      = statusBarViewModel;
            PasswordChangeView      = passwordChangeView;
            _equityOrdersExecutor   = equityOrdersExecutor;
            _cryptoOrdersExecutor   = cryptoOrdersExecutor;

            // Registers for Localize callbacks on language changes; ShellView_OnClosed removes the
            // registration again.
            LocalizationManager.Instance.Register(this);
            (notificationService as PlatformNotificationService)?.SetNotificationService(this.AppNotificationService);

            // The call is queued on the dispatcher rather than awaited, so the constructor returns
            // before SymbolInputView is initialized and before ProcessSymbolEntered is attached.
            Dispatcher.InvokeAsync(InitializeSymbolInput);

            SubscribeOnViewModelEvents();
            InitializeSubscriptionsAndEvents();
            SubscribeOnDockManagerEvents();
            InitializeHotKeys();
            // InitializeShellElementsAndLoadLayout is async void and waits 300 ms before loading,
            // so the layout is applied after the constructor has returned.
            InitializeShellElementsAndLoadLayout();
        }

        /// <summary>
        /// The binding sits on the window, so the command is handled whenever it is raised from an
        /// element inside this window's tree.
        /// </summary>
        private void InitializeHotKeys()
        {
            this.CommandBindings.Add(new CommandBinding(PlatformCommands.CancelAllPendingWithSymbol, (sender, args) =>
            {
                CancelAllPendingWithSymbol();
            }));
        }

        /// <summary>
        /// The view model raises this event. The handler gives the current user to the password
        /// view model first, then shows the imported view, which it casts to ChangePasswordView.
        /// </summary>
        private void ViewModelOnOpenChangePasswordView(UserInfoRecordModel currentUser)
        {
            PasswordChangeView.ViewModel.HandleMessage(currentUser);
            ((ChangePasswordView)PasswordChangeView).Show();
        }

        /// <summary>
        /// RemoveEventsSubscriptions unhooks Closing and Closed again, and the three Rx
        /// subscriptions go into Subscriptions so they can be disposed together.
        /// </summary>
        private void InitializeSubscriptionsAndEvents()
        {
            Closed  += ShellView_OnClosed;
            Closing += ShellView_OnClosing;

            // WhenAnyValue emits the current WindowState at once and then every change, so the
            // grid margin is correct from the start.
            var windowStateSubscription    = this.WhenAnyValue(x => x.WindowState)
                                                 .Subscribe(UpdateWindowMargin);
            var languageSettingsSubscription = GlobalSettingsManager.Instance.LanguageSettingsUpdated
                                                                   .Subscribe(UpdateLanguage);
            var viewSettingsSubscription = GlobalSettingsManager.Instance.ViewSettingsUpdated
                                                                   .Subscribe(UpdateWidgetBorder);

            Subscriptions.Add(windowStateSubscription);
            Subscriptions.Add(languageSettingsSubscription);
            Subscriptions.Add(viewSettingsSubscription);
        }

        /// <summary>
        /// RemoveEventsSubscriptions holds the matching removals for these three handlers.
        /// </summary>
        private void SubscribeOnViewModelEvents()
        {
            ViewModel.OpenChangePasswordView += ViewModelOnOpenChangePasswordView;

            ViewModel.CreateAddView  += CreateAddView;
            ViewModel.ShowSymbolInput += ShowSymbolInput;
        }

        /// <summary>
        /// The FloatGroups cast throws InvalidCastException if the collection is not an
        /// ObservableCollection&lt;FloatGroup&gt;. That would happen during construction.
        /// </summary>
        private void SubscribeOnDockManagerEvents()
        {
            PlatformDockManager.DockItemActivated    += DockManagerOnDockItemActivated;
            this.PlatformDockManager.DockOperationCompleted += DockOperationCompleted;
            ((ObservableCollection<FloatGroup>) this.PlatformDockManager.FloatGroups).CollectionChanged += DockManagerFloatGroupsCollectionChanged;
        }

        /// <summary>
        /// Undoes the constructor's wiring and disposes Subscriptions, the server status view and
        /// the status bar view model. The ViewModel check lets it run after ViewModel has been
        /// cleared.
        /// </summary>
        private void RemoveEventsSubscriptions()
        {
            ClearHotKeys();

            Subscriptions?.Dispose();
            ServerStatusView?.Dispose();
            StatusBarViewModel?.Dispose();

            Closed  -= ShellView_OnClosed;
            Closing -= ShellView_OnClosing;

            if (ViewModel != null)
            {
                ViewModel.CreateAddView  -= CreateAddView;
                ViewModel.ShowSymbolInput -= ShowSymbolInput;
                ViewModel.OpenChangePasswordView -= ViewModelOnOpenChangePasswordView;
            }

            this.PlatformDockManager.DockItemActivated                                                -= DockManagerOnDockItemActivated;
            this.PlatformDockManager.DockOperationCompleted                                           -= DockOperationCompleted;
            ((ObservableCollection<FloatGroup>) this.PlatformDockManager.FloatGroups).CollectionChanged -= DockManagerFloatGroupsCollectionChanged;

            // This handler is attached only after InitializeSymbolInput completes; removing a
            // handler that was never added has no effect.
            SymbolInputView.OnSymbolEntered -= ProcessSymbolEntered;
        }

        /// <summary>
        /// Shutdown(0) runs only after the user answers Yes in the confirmation box.
        /// </summary>
        private void CloseAppOnClick(object sender, RoutedEventArgs e)
        {
            if (OpenCloseConformationMessageBox())
                Application.Current.Shutdown(0);
        }

        /// <summary>
        /// Toggles between Normal and Maximized. From any state other than Normal, including
        /// Minimized, it goes to Normal.
        /// </summary>
        private void MaximizeRestoreOnclick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        private void MinimizeOnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Awaits initialization against the dock manager before attaching OnSymbolEntered, so
        /// entered symbols are handled only once the input is ready. The input then binds to the
        /// shell view model.
        /// </summary>
        private async Task InitializeSymbolInput()
        {
            await SymbolInputView.Initialize(PlatformDockManager);
            SymbolInputView.OnSymbolEntered += ProcessSymbolEntered;
            SymbolInputView.DataContext = ViewModel;
        }

        private void ProcessSymbolEntered(string symbolValue, TradingType tradingType)
        {
            ViewModel.SymbolValue = symbolValue;
            ViewModel.SubscribeOnSymbol(tradingType);

            // Only a LayoutPanel holding a Level2 widget also has its symbol changed, in addition
            // to the subscription.
            if ((PlatformDockManager.ActiveDockItem as LayoutPanel)?.Control?.GetType() == typeof(Level2View))
                ProcessSymbolChanged(symbolValue, tradingType);
        }

        /// <summary>
        /// Passes the trading type and the symbol, in that order, to the view model's symbol change
        /// for the unified view.
        /// </summary>
        private void ProcessSymbolChanged(string symbolValue, TradingType tradingType)
        {
            ViewModel.SubscribeOnChangeSymbolInUnifide(tradingType, symbolValue);
        }

        /// <summary>
        /// Restores the window bounds from the loaded settings, so it must run after a layout load
        /// has replaced ViewModel.Settings.
        /// </summary>
        private void UpdateMainWindow()
        {
            // With ?. the result is null when no screen list is returned. FirstOrDefault yields
            // default(Rect) when no screen contains the saved top-left point.
            var targetScreen = ScreenHelper.GetScreenRects()
                                           ?.FirstOrDefault(scr => scr.Contains(ViewModel.Settings.WindowPosition.X,
                                                                                ViewModel.Settings.WindowPosition.Y));

            // A saved position that lies on no current screen, for example one recorded on a
            // monitor that has since been unplugged, puts the window at (25,25). A null screen
            // list keeps the saved position.
            if (targetScreen.HasValue && targetScreen.Value == default(Rect))
            {
                Left = 25;
                Top  = 25;
            }
            else
            {
                Left = ViewModel.Settings.WindowPosition.X;
                Top  = ViewModel.Settings.WindowPosition.Y;
            }

            // The size always comes from the settings unchanged, whichever branch set the
            // position.
            Width  = ViewModel.Settings.WindowSize.Width;
            Height = ViewModel.Settings.WindowSize.Height;
        }

        /// <summary>
        /// Copies the current bounds into the settings as floats so that SaveLayout serializes
        /// them. SaveLayout calls this before ExportSettings.
        /// </summary>
        private void SaveMainWindowState()
        {
            ViewModel.Settings.WindowPosition = new PointF()
            {
                X = (float)Left,
                Y = (float)Top
            };

            ViewModel.Settings.WindowSize = new SizeF()
            {
                Width  = (float)Width,
                Height = (float)Height
            };
        }

        /// <summary>
        /// Minimized leaves the margin as it was; the Normal or Maximized value arrives again when
        /// the window is restored.
        /// </summary>
        private void UpdateWindowMargin(WindowState windowState)
        {
            switch (windowState)
            {
                case WindowState.Normal:
                    ShellViewMainGrid.Margin = NormalStateThickness;
                    break;
                case WindowState.Minimized:
                    break;
                case WindowState.Maximized:
                    ShellViewMainGrid.Margin = MaximizedStateThickness;
                    break;
            }
        }

        /// <summary>
        /// Skips the work when the stored language string already matches, so repeated settings
        /// updates with the same language do not re-localize. Otherwise it switches the culture,
        /// persists the language name, and has every registered view run Localize.
        /// </summary>
        private void UpdateLanguage(LanguageSettings languageSettings)
        {
            if (Wpf.Resources.Properties.Settings.Default.Language.Equals(languageSettings.CurrentUiLanguage.ToString()))
                return;

            var cultureInfo = Languages.Get(languageSettings.CurrentUiLanguage);
            WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture = cultureInfo;
            Wpf.Resources.Properties.Settings.Default.Language              = languageSettings.CurrentUiLanguage.ToString();
            Wpf.Resources.Properties.Settings.Default.Save();
            LocalizationManager.Instance.Localize();
        }

        /// <summary>
        /// When either the color or the thickness is missing, steel blue and 2 are stored but
        /// nothing is repainted; the next activated widget picks them up. Otherwise only the active
        /// widget gets the new color, while every widget gets the new thickness.
        /// </summary>
        private void UpdateWidgetBorder(ViewSettingsModel viewSettings)
        {
            if (viewSettings.WidgetBorderColor is null || viewSettings.WidgetBorderThickness is null)
            {
                WidgetBorderColor = DefaultColors.SteelBlue;
                WidgetBorderThickness = new Thickness(2.0);
            }
            else
            {
                WidgetBorderColor = viewSettings.WidgetBorderColor;
                WidgetBorderThickness = new Thickness((double)viewSettings.WidgetBorderThickness);
                var control = (PlatformDockManager.ActiveDockItem as LayoutPanel)?.Content as UserControl;

                if (control is not null)
                {
                    control.BorderBrush = GetBorderBushFromColorModel(WidgetBorderColor);
                    UpdateLayoutsBorderWidth();
                }
            }
        }

        /// <summary>
        /// Because this method is async void, an exception from the load is raised on the
        /// dispatcher rather than returned to the constructor.
        /// </summary>
        private async void InitializeShellElementsAndLoadLayout()
        {
            await LoadLayoutFromInstanceLayoutFile();
        }

        /// <summary>
        /// PasswordChangeView is disposed rather than closed, and only when it is a
        /// ChangePasswordView. The other windows are closed only if they were ever opened.
        /// </summary>
        private void CloseOpenedUtilityWindows()
        {
            (PasswordChangeView as Platform.Wpf.Views.Equity.Management.UserManagement.ChangePasswordView)?.Dispose();
            PreferencesView?.Close();
            HotKeysView?.Close();
            CustomHotKeysView?.Close();
            SlotsManagerView?.Close();
            AboutWindow?.Close();
        }

        /// <summary>
        /// Runs each item's own CloseCommand first, so widgets set up by RegisterViewModel
        /// unregister their view models, then closes the item through the controller.
        /// </summary>
        private void CloseAllDockManagerItems()
        {
            foreach (var item in DockManager.GetItems())
            {
                item.CloseCommand?.Execute(null);
                DockManager.DockController.Close(item);
            }
        }

        /// <summary>
        /// Closing any previous instance first keeps at most one preferences window open.
        /// </summary>
        private void OpenPreferencesOnClick(object sender, RoutedEventArgs e)
        {
            PreferencesView?.Close();
            // The window is resolved from the MEF container on every click.
            PreferencesView = CompositionContainerManager.Instance.GetExportedValue<PreferencesView>();
            PreferencesView.Show();
        }

        private void OpenHotKeysOnClick(object sender, RoutedEventArgs e)
        {
            HotKeysView?.Close();
            // Takes the first exported view for the hotkeys view model and casts it. When nothing
            // is exported, HotKeysView becomes null and nothing is shown.
            HotKeysView = (Wpf.Views.Utility.Hotkeys.Default.HotkeysView)
                          CompositionContainerManager.Instance
                                                     .GetExportedValues<IViewFor<
                                                          Wpf.Shared.HotKeys.ViewModels.PlatformHotKeysViewModel
                                                      >>()
                                                     .FirstOrDefault();
            HotKeysView?.Show();
        }

        private void OpenCustomHotKeysOnClick(object sender, RoutedEventArgs e)
        {
            CustomHotKeysView?.Close();
            CustomHotKeysView = (Wpf.Views.Utility.Hotkeys.Custom.CustomHotkeysView)
                                CompositionContainerManager.Instance
                                                     .GetExportedValues<IViewFor<
                                                          Wpf.Shared.HotKeys.ViewModels.CustomHotKeysViewModel
                                                      >>()
                                                     .FirstOrDefault();
            CustomHotKeysView?.Show();
        }
        
        private void OpenSlotsManagerOnClick(object sender, RoutedEventArgs e)
        {
            SlotsManagerView?.Close();
            // This window is created directly rather than through the container.
            SlotsManagerView = new SlotsManagerView();
            SlotsManagerView.Show();
        }

        private void OpenAboutWindowOnClick(object sender, RoutedEventArgs e)
        {
            AboutWindow?.Close();
            AboutWindow = new AboutPageView();
            AboutWindow.Show();
        }

        /// <summary>
        /// The view model picks the user and raises OpenChangePasswordView, which
        /// ViewModelOnOpenChangePasswordView handles.
        /// </summary>
        private void OpenChangePasswordOnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.OpenChangePassword();
        }

        /// <summary>
        /// These menu handlers only ask the view model for a view; the view model then calls back
        /// into CreateAddView to place it.
        /// </summary>
        private void OpenAccountSummaryOnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddView(ViewsNames.AccountSummary, TradingType.Equity);
        }

        private void OpenRiskInfoOnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddView(ViewsNames.RiskInfo, TradingType.Equity);
        }

        private void OpenAdminPanelOnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddView(ViewsNames.AdminPanel, TradingType.Equity);
        }

        private void OpenRiskPerSymbolOnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddView(ViewsNames.RiskPerSymbol, TradingType.Equity);
        }

        private void OpenUserManagementOnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddView(ViewsNames.UserManagement, TradingType.Equity);
        }

        private void OpenAccountLinkingOnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddView(ViewsNames.AccountLinking, TradingType.Equity);
        }

        /// <summary>
        /// Handles the view model's CreateAddView. It wraps the control in the LayoutPanel subclass
        /// for its trading type, floats it in a new group, and returns the control's DataContext to
        /// the caller.
        /// </summary>
        private object CreateAddView(ViewsNames contentId, object content, int id, TradingType tradingType)
        {
            var uniqueId = contentId + ContentIdDelimiter + id;
            
            // The cast throws InvalidCastException if the content is not a UserControl.
            var actualContent = ((UserControl)content);

            //set uniqueId as controls name
            actualContent.Name = uniqueId;

            // The panel subclass records the trading type, and after a layout is restored
            // GetViewType maps the panel's class back to that type.
            LayoutPanel newPanel = GetLayoutPanel(tradingType);
            newPanel.Content = actualContent;
            // Only the two alert managers get localized captions and a Description; Localize later
            // uses that Description to re-caption them. Every other panel uses the view name as
            // its caption.
            if (contentId.Equals(ViewsNames.AlertsManagerView))
            {
                newPanel.Caption     = LocalizationResources.AlertManager;
                newPanel.Description = contentId.ToString();
            }
            else if (contentId.Equals(ViewsNames.CryptoAlertsManagerView))
            {
                newPanel.Caption     = LocalizationResources.CryptoAlertManager;
                newPanel.Description = contentId.ToString();
            }
            else
                newPanel.Caption = contentId;

            // The panel gets the same name as its control. A saved layout keeps this name, and
            // PopulateLayoutWithViews splits it to rebuild the content.
            newPanel.Name            = uniqueId;
            // ImmediatelyRemove drops the panel from the layout on close instead of hiding it, and
            // AllowHide false removes the hide option.
            newPanel.ClosingBehavior = DevExpress.Xpf.Docking.ClosingBehavior.ImmediatelyRemove;
            newPanel.AllowContextMenu = false;
            newPanel.AllowHide       = false;

            // Each new widget starts in its own floating group, sized per view name by
            // ViewSizeHelper and placed by the cascading CalculateNewWindowPosition.
            var top = new FloatGroup
                      {
                          FloatSize     = ViewSizeHelper.UpdateSize(contentId),
                          FloatLocation = CalculateNewWindowPosition(),
                          AllowContextMenu = false,
                          CaptionImage     = Icon,
                          ShowCaptionImage = false
                      };

            top.Items.Add(newPanel);
            top.ClosingBehavior = DevExpress.Xpf.Docking.ClosingBehavior.ImmediatelyRemove;

            // Adding to FloatGroups fires DockManagerFloatGroupsCollectionChanged, which titles
            // the floating window after the panel's caption.
            PlatformDockManager.FloatGroups.Add(top);
            // Registration happens after the panel is in the layout, so the close command and the
            // MessageBus message refer to a live panel.
            RegisterViewModel(newPanel, actualContent);

            return actualContent.DataContext;
        }
        
        /// <summary>
        /// The ILocalizable callback run on a language change. It visits only panels inside
        /// floating groups, skips items without a Description, and re-captions the two alert
        /// managers.
        /// </summary>
        public void Localize()
        {
            for (int i = 0; i < this.PlatformDockManager.FloatGroups.Count; i++)
            {
                foreach (var item in this.PlatformDockManager.FloatGroups[i].Items)
                {
                    if(item.Description is null) continue; 
                    
                    if (item.Description.Equals(ViewsNames.AlertsManagerView.ToString()))
                        item.Caption = LocalizationResources.AlertManager;
                    else if (item.Description.Equals(ViewsNames.CryptoAlertsManagerView.ToString()))
                        item.Caption = LocalizationResources.CryptoAlertManager;
                }
            }
        }

        /// <summary>
        /// Unknown trading types get a plain LayoutPanel, which PopulateLayoutWithViews does not
        /// collect after a restore.
        /// </summary>
        private LayoutPanel GetLayoutPanel(TradingType tradingType)
        {
            return tradingType switch
            {
                TradingType.Equity => new EquityLayoutPanel(),
                TradingType.Crypto => new CryptoLayoutPanel(),
                TradingType.Futures => new FuturesLayoutPanel(),
                TradingType.Utility => new UtilityLayoutPanel(),
                _ => new LayoutPanel()
            };
        }

        /// <summary>
        /// Worked example: FloatingLeft 50 becomes 75 and gives (75,75). Then 75 becomes 100, which
        /// is not below 100, so it resets to 0 and gives (0,0).
        /// </summary>
        private Point CalculateNewWindowPosition()
        {
            FloatingLeft += NewViewLocationChangeStep;

            if (FloatingLeft < MaxFloatingLeft)
                return new Point(FloatingLeft, FloatingLeft);

            FloatingLeft = InitialFloatingLeft;
            return new Point(FloatingLeft, FloatingLeft);
        }

        /// <summary>
        /// Adds the control's view model to the shell and gives the panel a close command that
        /// unwinds the widget. It then activates the panel, adds the linked slot menu, and
        /// announces the panel on ReactiveUI's MessageBus.
        /// </summary>
        private void RegisterViewModel(LayoutPanel panel, UserControl control)
        {
            // When the DataContext is not an IViewModelBase, controlViewModel is null and is still
            // passed to AddViewModel.
            var controlViewModel = control.DataContext as IViewModelBase;

            ViewModel.AddViewModel(controlViewModel);

            // The close steps run in this order: chart alerts are removed with confirmation; the
            // panel is closed and renamed; the view model leaves the shell; its Id is released
            // from UsedIds; and the selection is cleared if this widget held it.
            var closeCommand = ReactiveCommand.Create<object>(_ =>
            {
                if (controlViewModel is Platform.ViewModels.Chart.ViewModels.IChartViewModel chartViewModel)
                    chartViewModel.RemoveAlertsWithConfirmation(true);

                PlatformDockManager.DockController.Close(panel);
                PlatformDockManager.DockController.Rename(panel);
                ViewModel.RemoveViewModel(controlViewModel);

                if(controlViewModel is not null)
                    ViewModel.Settings.PlatformViewsSettings.UsedIds.Remove(controlViewModel.Id);

                PlatformDockManager.DecomposedItems?.Clear();

                if (controlViewModel == ViewModel.SelectedViewModel)
                {
                    ViewModel.SelectedViewModel = null;
                }

                GC.Collect();
                
                // Alert manager widgets return here, keeping their view model undisposed and their
                // control enabled. Every other widget has its view model disposed and its control
                // disabled.
                if (panel.Content is AlertManagerView || panel.Content is CryptoAlertManagerView) return;
                
                controlViewModel?.Dispose();
                control.IsEnabled = false;
            });

            panel.CloseCommand = closeCommand;
            // Activating the panel fires DockManagerOnDockItemActivated, which selects the widget
            // and paints its border.
            panel.IsActive     = true;
            AddLinkedSlotMenu(control);
            // Publishes the panel to any MessageBus listener for LayoutPanel messages.
            MessageBus.Current.SendMessage(panel);
        }

        /// <summary>
        /// A widget with a link slot offers the session's slots (Empty first) in its context menu;
        /// the slot picked becomes the view model's LinkedSlotId, which its SlotIndicator shows.
        /// </summary>
        private static void AddLinkedSlotMenu(UserControl control)
        {
            // Controls whose view model is not an ILinkedSlotViewModel get no menu.
            if (control.DataContext is not ILinkedSlotViewModel linkedSlotViewModel) return;

            var linkedSlotItem = new MenuItem { Header = "Linked slot", ItemsSource = SlotsManager.Slots, DisplayMemberPath = nameof(SlotModel.Text) };
            // A single handler on the parent item catches Click events bubbling up from the
            // generated slot items, where OriginalSource's DataContext is the SlotModel. A click
            // on the parent header carries the widget's view model instead, fails the pattern, and
            // is ignored.
            linkedSlotItem.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler((_, e) =>
            {
                if (((FrameworkElement)e.OriginalSource).DataContext is SlotModel slot)
                    linkedSlotViewModel.LinkedSlotId = slot.Id;
            }));
            // An existing context menu is kept, and the slot item is appended to it.
            control.ContextMenu ??= new ContextMenu();
            control.ContextMenu.Items.Add(linkedSlotItem);

            (control.FindName("SlotIndicator") as TextBlock)?.SetBinding(TextBlock.TextProperty, nameof(ILinkedSlotViewModel.LinkedSlotId));
        }

        void ShowSymbolInput()
        {
            SymbolInputView.ShowInput();
        }

        /// <summary>
        /// Removes every tracked command's key gestures before forgetting the commands, so the
        /// gestures stop firing even where the commands are still bound.
        /// </summary>
        private void ClearHotKeys()
        {
            foreach (var command in Commands)
            {
                command.InputGestures.Clear();
            }

            Commands.Clear();
        }

        /// <summary>
        /// Returns true when the shell window itself is active. Otherwise the active dock item must
        /// hold keyboard focus; with no active dock item, the active layout item decides, and the
        /// answer is true when there is none.
        /// </summary>
        private bool CanHandleHotKey()
        {
            if (IsActive) return true;

            var dockItem = PlatformDockManager.ActiveDockItem;

            if (dockItem is null)
            {
                return PlatformDockManager.ActiveLayoutItem?.IsKeyboardFocusWithin ?? true;
            }

            return dockItem.IsKeyboardFocusWithin;
        }

        /// <summary>
        /// Left-button presses drag the window; other buttons pass through unhandled.
        /// </summary>
        private void WindowOnMouseDown(object sender, MouseButtonEventArgs eventArgs)
        {
            if (eventArgs.ChangedButton != MouseButton.Left)
                return;

            eventArgs.Handled = true;
            DragMove();
        }

        /// <summary>
        /// Teardown runs in this order: save the layout while the widgets and view model still
        /// exist, close the widgets and utility windows, dispose the view model, and finally kill
        /// the process.
        /// </summary>
        private void ShellView_OnClosed(object sender, EventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            RemoveEventsSubscriptions();
            SaveLayoutToInstanceLayoutFile();
            CloseAllDockManagerItems();
            CloseOpenedUtilityWindows();
            ViewModel?.Dispose();
            SymbolInputView?.Close();
            ViewModel           = null;
            DataContext         = null;
            StatusBarViewModel  = null;

            // Kill ends the process at once, so nothing after this call runs.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Answering No cancels the close, which keeps the window open; a Close(true) call skips
        /// the prompt.
        /// </summary>
        private void ShellView_OnClosing(object sender, CancelEventArgs e)
        {
            if (_ignoreClosingEvent)
                return;

            e.Cancel = !OpenCloseConformationMessageBox();
        }

        /// <summary>
        /// Prepends the open-positions warning when the view model reports open positions. Only a
        /// Yes answer confirms the close.
        /// </summary>
        private bool OpenCloseConformationMessageBox()
        {
            var messageForShowing = ViewModel.CheckOpenPositions()
                                        ? LocalizationResources.MessageYouHaveOpenPositions + "\n" +
                                          LocalizationResources.MessageCloseApplication
                                        : LocalizationResources.MessageCloseApplication;
            return PlatformMessageBox.Show(LocalizationResources.MessageConfirmationCaption, messageForShowing,
                                           MessageBoxButton.YesNo)
                   == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Hides Window.Close. The flag stays set after the call, so later closes skip the prompt
        /// too.
        /// </summary>
        public void Close(bool ignoreClosingEvent = false)
        {
            _ignoreClosingEvent = ignoreClosingEvent;

            base.Close();
        }

        /// <summary>
        /// Expects the .lay format that SaveLayout writes: settings XML, a LayoutSeparator line,
        /// then the dock layout. IsLayoutLoaded is false during the load and set back to true on
        /// every exit path, including a missing file, which leaves the current layout untouched.
        /// </summary>
        private void LoadLayout(string loadingPath)
        {
            ViewModel.IsLayoutLoaded = false;
            if (!File.Exists(loadingPath))
            {
                ViewModel.IsLayoutLoaded = true;
                return;
            }

            // One reader is shared by both halves. WriteSettingsToStream consumes the lines up to
            // and including the separator, and WriteLayoutToStream continues from the next line,
            // so the two must run in this order.
            StreamReader reader = File.OpenText(loadingPath);
            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    WriteSettingsToStream(memoryStream, reader);
                    memoryStream.Position = 0;

                    DeserializePlatformSettings(memoryStream);
                }

                // Runs between the two halves, once the new settings are in place and before the
                // dock layout is restored.
                UpdateMainWindow();

                using (var memoryStream = new MemoryStream())
                {
                    WriteLayoutToStream(memoryStream, reader);
                    memoryStream.Position = 0;

                    PlatformDockManager.RestoreLayoutFromStream(memoryStream);
                }
            }
            catch (Exception)
            {
                // A failure while reading the settings or the dock layout discards pending view
                // settings and returns before any widget content is created.
                ViewModel.Settings.PlatformViewsSettings.ClearViewsSettings();
                ViewModel.IsLayoutLoaded = true;
                return;
            }
            finally
            {
                reader.Close();
            }

            // The second phase fills the restored panels with views, pulls off-screen groups back
            // and refreshes data. If any step throws, every dock item is closed, leaving an empty
            // layout.
            try
            {
                PopulateLayoutWithViews();
                UpdateLayoutPosition();
                ViewModel.UpdatePlatformData();
            }
            catch (Exception)
            {
                foreach (var item in PlatformDockManager?.GetItems() ?? Array.Empty<BaseLayoutItem>())
                {
                    PlatformDockManager?.DockController.Close(item);
                }
            }
            finally
            {
                // Pending view settings are cleared in every case once population has finished.
                ViewModel.Settings.PlatformViewsSettings.ClearViewsSettings();
                ViewModel.IsLayoutLoaded = true;
            }

            // Lines are written without line breaks, so the XML is rejoined into one line. In a
            // file without the separator, this loop consumes everything and the dock layout stream
            // stays empty.
            void WriteSettingsToStream(Stream memoryStream, TextReader reader)
            {
                string   line;
                var streamWriter = new StreamWriter(memoryStream);

                // Reading stops at the separator or at the end of the file; the separator line
                // itself is read and dropped.
                while ((line = reader.ReadLine()) != LayoutSeparator && line != null)
                {
                    streamWriter.Write(line);
                }

                streamWriter.Flush();
            }

            void DeserializePlatformSettings(Stream memoryStream)
            {
                using var reader = System.Xml.XmlReader.Create(memoryStream, new System.Xml.XmlReaderSettings());

                // The known-types list matches the one SaveLayout serializes with, which is what
                // lets indicator data inside the settings be read back.
                var serializer =
                    new System.Runtime.Serialization.DataContractSerializer(typeof(Platform2SettingsModel),
                                                                            new[] { typeof(DradaLix.Chart.Models.Serializations.Indicators.IndicatorData) });

                // Replaces the whole settings object, so the view settings read here drive the
                // GetLayoutContent calls in PopulateLayoutWithViews.
                ViewModel.Settings = (Platform2SettingsModel)serializer.ReadObject(reader);
            }

            void WriteLayoutToStream(Stream memoryStream, TextReader reader)
            {
                string   line;
                var streamWriter = new StreamWriter(memoryStream);

                while ((line = reader.ReadLine()) != null)
                {
                    streamWriter.Write(line);
                }

                streamWriter.Flush();
            }

            // Collects only the four trading-type panel subclasses. Each panel's Name is split
            // back into a view name and an instance id, so "RiskInfo_2" gives RiskInfo and 2, and
            // the view model creates the matching content.
            void PopulateLayoutWithViews()
            {
                var layoutItemsList = new List<LayoutPanel>();
                layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<EquityLayoutPanel>());
                layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<CryptoLayoutPanel>());
                layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<FuturesLayoutPanel>());
                layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<UtilityLayoutPanel>());
                
                foreach (var item in layoutItemsList)
                {
                    TradingType viewTradingType = this.GetViewType(item);
                    string[]    id              = item.Name.Split(ContentIdDelimiter.ToCharArray());

                    // If TryParse fails, viewName keeps the enum's default value. A name without
                    // the delimiter gets instance id 0, and a non-numeric second part makes
                    // int.Parse throw, which the caller's catch turns into closing all items.
                    Enum.TryParse(id[0], out ViewsNames viewName);
                    var instanceId = 0;

                    if (id.Length > 1) instanceId = int.Parse(id[1]);

                    UserControl view = (UserControl) this
                                                      .ViewModel
                                                      .GetLayoutContent(viewName, viewTradingType, instanceId);

                    // Panels for which the view model returns no content are removed from the
                    // layout.
                    if (view is null)
                    {
                        PlatformDockManager.DockController.RemoveItem(item);
                    }
                    else
                    {
                        item.Content           = view;
                        // The view gets the current widget border thickness before
                        // RegisterViewModel activates its panel.
                        view.BorderThickness   = WidgetBorderThickness;
                        this.RegisterViewModel(item, view);
                    }
                }
            }

            // Float locations are relative to the dock manager. Subtracting PointFromScreen(0,0)
            // turns them into desktop coordinates for the screen test.
            void UpdateLayoutPosition()
            {
                // Groups that lie on no screen move to this offset; with Left 300 and Top 200 it
                // is (-275,-175).
                Point offset       = new Point(25 - Left,
                                               25 - Top);
                var   floatGroups = PlatformDockManager.GetItems().OfType<FloatGroup>();
                var   screens     = ScreenHelper.GetScreenRects();

                var screenPadding = this.DockManager.PointFromScreen(new Point(0, 0));

                foreach (FloatGroup group in floatGroups)
                {
                    var desktopLocation = new Point(group.FloatLocation.X - screenPadding.X,
                                                    group.FloatLocation.Y - screenPadding.Y);

                    var targetScreen = screens
                                      ?.FirstOrDefault(scr => scr.Contains(desktopLocation));

                    // Skips the group when the screen list is null or a screen contains the point.
                    // Only the default Rect from FirstOrDefault, meaning no screen matched,
                    // triggers the move.
                    if (!targetScreen.HasValue || targetScreen.Value != default(Rect))
                        continue;

                    group.FloatLocation = offset;
                }
            }
        }
        
        /// <summary>
        /// Reads the JSON form of a layout, where the settings and the dock layout come from one
        /// PlatformLayout object. Errors while reading are written to the console, and population
        /// then runs against whatever layout is present.
        /// </summary>
        private void LoadLayoutJson(string loadingPath)
        {
            ViewModel.IsLayoutLoaded = false;
            if (!File.Exists(loadingPath))
            {
                ViewModel.IsLayoutLoaded = true;
                return;
            }

            try
            {
                // This is the JSON form of a layout. Type names are read from the file for
                // polymorphic settings, and the binder takes only the program's own types and the
                // runtime's values and collections of them. Replace rebuilds collections instead of
                // adding to their defaults.
                var storedLayout = Newtonsoft.Json.JsonConvert.DeserializeObject<PlatformLayout>(System.IO.File.ReadAllText(loadingPath),
                                                                                                 new Newtonsoft.Json.JsonSerializerSettings() {
                                                                                                     ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace,
                                                                                                     TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects,
                                                                                                     SerializationBinder = new LayoutSerializationBinder()
                                                                                                 });
                // The settings must be set before UpdateMainWindow, which reads the saved window
                // bounds from them.
                ViewModel.Settings = storedLayout.Settings;
            
                UpdateMainWindow();

                storedLayout.UpdateDevExpressLayout(PlatformDockManager);
            }
            catch (Exception e)
            {
                // The console write is the only report of a read failure here.
                Console.WriteLine(e);
            }
            
            // The same second phase as in LoadLayout: populate, reposition and refresh, with every
            // dock item closed on failure. Either way, pending view settings are cleared and
            // IsLayoutLoaded is restored.
            try
            {
                PopulateLayoutWithViews();
                UpdateLayoutPosition();
                ViewModel.UpdatePlatformData();
            }
            catch (Exception)
            {
                foreach (var item in PlatformDockManager?.GetItems() ?? Array.Empty<BaseLayoutItem>())
                {
                    PlatformDockManager?.DockController.Close(item);
                }
            }
            finally
            {
                ViewModel.Settings.PlatformViewsSettings.ClearViewsSettings();
                ViewModel.IsLayoutLoaded = true;
            }

            // Mirrors LoadLayout's population, except that the border thickness is set on the
            // panel rather than on the view.
            void PopulateLayoutWithViews()
            {
                var layoutItemsList = new List<LayoutPanel>();
                layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<EquityLayoutPanel>());
                layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<CryptoLayoutPanel>());
                layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<FuturesLayoutPanel>());
                layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<UtilityLayoutPanel>());
                
                foreach (var item in layoutItemsList)
                {
                    TradingType viewTradingType = this.GetViewType(item);
                    string[]    id              = item.Name.Split(ContentIdDelimiter.ToCharArray());

                    Enum.TryParse(id[0], out ViewsNames viewName);
                    var instanceId = 0;

                    if (id.Length > 1) instanceId = int.Parse(id[1]);

                    UserControl view = (UserControl) this
                                                      .ViewModel
                                                      .GetLayoutContent(viewName, viewTradingType, instanceId);

                    if (view is null)
                    {
                        PlatformDockManager.DockController.RemoveItem(item);
                    }
                    else
                    {
                        item.Content           = view;
                        item.BorderThickness   = WidgetBorderThickness;
                        this.RegisterViewModel(item, view);
                    }
                }
            }

            // The same off-screen repositioning as in LoadLayout, using the same (25 - Left, 25 -
            // Top) offset.
            void UpdateLayoutPosition()
            {
                Point offset       = new Point(25 - Left,
                                               25 - Top);
                var   floatGroups = PlatformDockManager.GetItems().OfType<FloatGroup>();
                var   screens     = ScreenHelper.GetScreenRects();
                var screenPadding = this.DockManager.PointFromScreen(new Point(0, 0));
                foreach (FloatGroup group in floatGroups)
                {
                    var desktopLocation = new Point(group.FloatLocation.X - screenPadding.X,
                                                    group.FloatLocation.Y - screenPadding.Y);
                    
                    var targetScreen = screens
                                      ?.FirstOrDefault(scr => scr.Contains(desktopLocation));

                    if (!targetScreen.HasValue || targetScreen.Value != default(Rect))
                        continue;

                    group.FloatLocation = offset;
                }
            }
        }

        /// <summary>
        /// The inverse of GetLayoutPanel for the four subclasses; any other panel counts as
        /// Utility.
        /// </summary>
        private TradingType GetViewType(LayoutPanel layoutPanel)
        {
            switch (layoutPanel)
            {
                case EquityLayoutPanel _:
                    return TradingType.Equity;
                case CryptoLayoutPanel _:
                    return TradingType.Crypto;
                case FuturesLayoutPanel _:
                    return TradingType.Futures;
                case UtilityLayoutPanel _:
                    return TradingType.Utility;
                default:
                    return TradingType.Utility;
            }
        }

        /// <summary>
        /// Writes the .lay format that LoadLayout reads. Settings are refreshed and the window
        /// bounds saved before ExportSettings and serialization. Any exception is caught and
        /// ignored, and pending view settings are cleared either way.
        /// </summary>
        private void SaveLayout(string savePath)
        {
            try
            {
                ViewModel.UpdateSettingsData();
                SaveMainWindowState();
                ViewModel.ExportSettings();

                // FileMode.Create truncates an existing file, so each save starts from an empty
                // file.
                using (var settingsFileStream = File.Open(savePath, FileMode.Create))
                {
                    var settingsSerializer =
                        new System.Runtime.Serialization.DataContractSerializer(ViewModel.Settings.GetType(), new[] { typeof(DradaLix.Chart.Models.Serializations.Indicators.IndicatorData) });
                    settingsSerializer.WriteObject(settingsFileStream, ViewModel.Settings);
                }

                // Appending a line break before the separator puts the separator on a line of its
                // own, which ReadLine in WriteSettingsToStream can match exactly.
                using (var settingsStreamWriter = new StreamWriter(savePath, true))
                {
                    settingsStreamWriter.WriteLine();
                    settingsStreamWriter.WriteLine(LayoutSeparator);
                }

                // Opened in append mode so that the dock layout lands after the separator.
                // DecomposedItems is cleared just before the dock manager writes its layout.
                using (var layoutFileStream = File.Open(savePath, FileMode.Append, FileAccess.Write))
                {
                    PlatformDockManager.DecomposedItems?.Clear();
                    PlatformDockManager.SaveLayoutToStream(layoutFileStream);
                }
            }
            catch (Exception)
            {
                
            }
            finally
            {
                ViewModel.Settings.PlatformViewsSettings.ClearViewsSettings();
            }
        }
        
        /// <summary>
        /// The JSON counterpart of SaveLayout. TypeNameHandling.Objects writes type names, which
        /// LoadLayoutJson's binder checks on the way back in, and the Simple assembly format leaves
        /// out version details.
        /// </summary>
        private void SaveLayoutJson(string savePath)
        {
            try
            {
                ViewModel.UpdateSettingsData();
                SaveMainWindowState();
                ViewModel.ExportSettings();

                var layoutToSave = new PlatformLayout() { Settings = ViewModel.Settings };
                layoutToSave.UpdateDevExpressLayoutSettings(this.PlatformDockManager);

                string json = Newtonsoft.Json.JsonConvert.SerializeObject(layoutToSave, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings() {
                                                                                                                                                                                       TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects,
                                                                                                                                                                                       TypeNameAssemblyFormatHandling = Newtonsoft.Json.TypeNameAssemblyFormatHandling.Simple
                                                                                                                                                                                   });
                
                System.IO.File.WriteAllText(savePath, json);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                ViewModel.Settings.PlatformViewsSettings.ClearViewsSettings();
            }
        }

        /// <summary>
        /// Waits 300 ms, clears the dock manager, then loads the per-user layout or, when none
        /// exists yet, the stock default. The stock layouts are mirrored into the user's folder
        /// only after loading.
        /// </summary>
        private async Task LoadLayoutFromInstanceLayoutFile()
        {
            await Task.Delay(300);
            CloseAllDockManagerItems();

            this.LoadLayout(File.Exists(InstanceLayoutFilePath)
                                ? InstanceLayoutFilePath
                                : Path.Combine(StockLayoutDirectoryPath, DefaultLayoutFile));
            this.CopyDefaultLayoutsToLayoutsDirectory();
        }

        /// <summary>
        /// Failures here, such as a stock file that cannot be read, are written to the console and
        /// do not affect the layout already loaded.
        /// </summary>
        private void CopyDefaultLayoutsToLayoutsDirectory()
        {
            try
            {
                this.EnsureLayoutsDirectoryExists();

                this.CopyLayoutIfDoesntExistOrDifferent(DefaultLayoutFile);
                this.CopyLayoutIfDoesntExistOrDifferent(DefaultCryptoLayoutFile);
                CopyLayoutIfDoesntExistOrDifferent(DefaultEquityLayoutFile);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private void EnsureLayoutsDirectoryExists()
        {
            if (!Directory.Exists(LayoutsDirectoryPath))
            {
                Directory.CreateDirectory(LayoutsDirectoryPath);
            }
        }

        /// <summary>
        /// Copies when the user's copy is absent or its length differs. A copy of equal length is
        /// left in place even if its contents differ.
        /// </summary>
        private void CopyLayoutIfDoesntExistOrDifferent(string layoutFileName)
        {
            var stockLayoutFilePath = Path.Combine(StockLayoutDirectoryPath, layoutFileName);
            var dstLayoutFilePath = Path.Combine(LayoutsDirectoryPath, layoutFileName);

            if (!File.Exists(dstLayoutFilePath))
            {
                File.Copy(stockLayoutFilePath, dstLayoutFilePath, true);
            }
            else if (IsLayoutDifferentBySize(stockLayoutFilePath, dstLayoutFilePath))
            {
                File.Copy(stockLayoutFilePath, dstLayoutFilePath, true);
            }
        }

        private bool IsLayoutDifferentBySize(string sourceFilePath, string destinationFilePath)
        {
            var fileInfo = new FileInfo(sourceFilePath);
            var desFileInfo = new FileInfo(destinationFilePath);
            return fileInfo.Length != desFileInfo.Length;
        }

        /// <summary>
        /// Uses the .lay format, not the JSON one.
        /// </summary>
        private void SaveLayoutToInstanceLayoutFile()
        {
            this.SaveLayout(InstanceLayoutFilePath);
        }

        /// <summary>
        /// Each menu-driven load first closes all items, so the current widgets unregister their
        /// view models before the new layout's panels are created.
        /// </summary>
        private void NewLayoutOnClick(object sender, RoutedEventArgs e)
        {
            CloseAllDockManagerItems();
            LoadLayout(Path.Combine(StockLayoutDirectoryPath, NewLayoutFile));
        }

        private void LoadLayoutOnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog
                                 {
                                     Filter = "Layout files (*.lay)|*.lay"
                                 };
            // The folder is created so the dialog can open in it. DirectoryCatalog is used only
            // for its FullPath, the absolute form of the folder.
            Directory.CreateDirectory(LayoutsDirectoryPath);
            openFileDialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(LayoutsDirectoryPath, "*")
                .FullPath;
            var result = openFileDialog.ShowDialog();

            // ShowDialog returns a nullable bool, and only true means the user picked a file;
            // cancelling leaves the current layout as it is.
            if (result == true)
            {
                CloseAllDockManagerItems();
                LoadLayout(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Saves in the .lay format to the chosen path; cancelling the dialog does nothing.
        /// </summary>
        private void SaveLayoutOnClick(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new SaveFileDialog
                                 {
                                     FileName   = "Document", // Default file name
                                     DefaultExt = ".text", // Default file extension
                                     Filter     = "Layout file (.lay)|*.lay" // Filter files by extension
                                 };
            Directory.CreateDirectory(LayoutsDirectoryPath);
            saveFileDialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(LayoutsDirectoryPath, "*")
                .FullPath;
            var result = saveFileDialog.ShowDialog();

            if (result == true)
            {
                SaveLayout(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Tab moves to the next Level2 widget and wraps from the last to the first. Any other
        /// active item, or none, is left as it is.
        /// </summary>
        private void NextLayoutElement()
        {
            var layoutPanel = PlatformDockManager.ActiveDockItem as LayoutPanel;

            if (layoutPanel?.Control?.GetType() != typeof(Level2View)) return;

            // Collects every panel whose control is a Level2View, in the dock manager's item
            // order.
            var level2ViewPanels = PlatformDockManager.GetItems().OfType<LayoutPanel>().ToList().Where(
                                                           x => x.Control.GetType() == typeof(Level2View)
                                                       )
                                                      .ToList();
            var currentIndexIndex = level2ViewPanels.IndexOf(layoutPanel);

            // From the last panel, activation wraps to the first. With panels A, B and C and B
            // active, C is activated next.
            if (level2ViewPanels.Last() == layoutPanel)
            {
                DockManager.Activate(level2ViewPanels.First());
            }
            else
            {
                DockManager.Activate(level2ViewPanels[currentIndexIndex + 1]);
            }
        }

        /// <summary>
        /// Every Tab press is marked handled, even when NextLayoutElement leaves the active item as
        /// it is, so Tab does not reach the focused control.
        /// </summary>
        private void Shell_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab)
                return;

            NextLayoutElement();
            e.Handled = true;
        }

        /// <summary>
        /// On each activation, makes the widget's view model the selection, resubscribes the shell
        /// to its symbol and paints its border. Exceptions in these steps are swallowed, and the
        /// floating window title is updated afterward in all cases.
        /// </summary>
        private void DockManagerOnDockItemActivated(object                          sender,
                                                    DevExpress.Xpf.Docking.Base.DockItemActivatedEventArgs eventArgs)
        {
            try
            {
                var layoutPanel = PlatformDockManager.ActiveDockItem as LayoutPanel;

                if (layoutPanel?.Content is UserControl userControl)
                {
                    if (userControl.Name != ViewsNames.AccountSummaryView.ToString())
                    {
                        ViewModel.SelectedViewModel = userControl.DataContext as IViewModelBase;

                        // Only subscribable view models carry a symbol. Level2 widgets also get
                        // the symbol-change call, as in ProcessSymbolEntered.
                        if (ViewModel.SelectedViewModel is IViewModelSubscribable viewModelSubscribable)
                        {
                            ViewModel.SymbolValue = viewModelSubscribable.Stock.Symbol;
                            ViewModel.SubscribeOnSymbol(viewModelSubscribable.TradingType);

                            if (layoutPanel.Control.GetType() == typeof(Level2View))
                                ProcessSymbolChanged(viewModelSubscribable.Stock.Symbol, viewModelSubscribable.TradingType);
                        }

                        MarkNewWidgetAsActive(eventArgs);
                    }
                }
            }
            catch (Exception)
            {
            }

            UpdateWindowTitle(sender, eventArgs.Item);
        }
        
        /// <summary>
        /// Only float operations retitle a window. The window lookup is queued on the dispatcher so
        /// it runs after the current operation finishes, and a null caption gives an empty title.
        /// </summary>
        private static void DockOperationCompleted(object sender, DevExpress.Xpf.Docking.Base.DockOperationCompletedEventArgs dockOperationArgs)
        {
            try
            {
                if (dockOperationArgs.DockOperation == DevExpress.Xpf.Docking.DockOperation.Float)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {                       
                        var floatingWindow = LayoutHelper.FindLayoutOrVisualParentObject<FloatingPaneWindow>(dockOperationArgs.Item, false);
                        if (floatingWindow != null)
                            floatingWindow.Title = dockOperationArgs.Item.Caption?.ToString() ?? string.Empty;
                    }));
                }
            }
            catch (Exception)
            {}
        }
        
        /// <summary>
        /// For added groups, each new group's floating window takes the caption of its first item.
        /// Groups with no items or a null caption are skipped, and the lookup is queued on the
        /// dispatcher as in DockOperationCompleted.
        /// </summary>
        private static void DockManagerFloatGroupsCollectionChanged(
            object                          sender,
            NotifyCollectionChangedEventArgs collectionChangedArgs)
        {
            try
            {
                if (collectionChangedArgs.Action == NotifyCollectionChangedAction.Add)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {                       
                        foreach (FloatGroup group in collectionChangedArgs.NewItems)
                        {
                            if (group.Items.Count != 0)
                            {
                                var floatingWindow = DevExpress.Mvvm.UI.LayoutTreeHelper.GetVisualParents(group[0], null).OfType<FloatingPaneWindow>().FirstOrDefault();
                                if (floatingWindow != null)
                                {
                                    if (group[0].Caption != null)
                                        floatingWindow.Title = group[0].Caption.ToString();
                                }
                            }
                        }
                    }));
                }
            }
            catch (Exception)
            { }
        }
        
        /// <summary>
        /// The try surrounds only BeginInvoke; the queued action runs later, outside it.
        /// </summary>
        private static void UpdateWindowTitle(object sender, DevExpress.Xpf.Docking.BaseLayoutItem layoutItem)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var floatingWindow = LayoutHelper.FindLayoutOrVisualParentObject<FloatingPaneWindow>(layoutItem, false);
                    if (floatingWindow != null)
                        floatingWindow.Title = layoutItem.Caption.ToString();
                }));
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// These handlers load the stock layouts straight from the install folder, not the user's
        /// copies.
        /// </summary>
        private void LoadDefaultEquityLayoutOnClick(object sender, RoutedEventArgs e)
        {
            CloseAllDockManagerItems();
            LoadLayout(Path.Combine(StockLayoutDirectoryPath, DefaultEquityLayoutFile));
        }

        private void LoadDefaultCryptoLayoutOnClick(object sender, RoutedEventArgs e)
        {
            CloseAllDockManagerItems();
            LoadLayout(Path.Combine(StockLayoutDirectoryPath, DefaultCryptoLayoutFile));
        }

        /// <summary>
        /// Expects eventArgs.Item to be a LayoutPanel holding a UserControl. The new widget gets
        /// the current border color and thickness, while the previous one turns transparent but
        /// keeps its thickness.
        /// </summary>
        private void MarkNewWidgetAsActive(DevExpress.Xpf.Docking.Base.DockItemActivatedEventArgs eventArgs)
        {
            var newActiveWidgetContent = (eventArgs.Item as LayoutPanel)?.Content as UserControl;
            newActiveWidgetContent.BorderBrush = GetBorderBushFromColorModel(WidgetBorderColor);
            newActiveWidgetContent.BorderThickness = this.WidgetBorderThickness;

            var oldActiveWidgetContent = (eventArgs.OldItem as LayoutPanel)?.Content as UserControl;

            if (oldActiveWidgetContent is not null)
            {
                oldActiveWidgetContent.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            }
        }

        /// <summary>
        /// Applies only the thickness, not the color, to every widget in the four panel subclasses.
        /// </summary>
        private void UpdateLayoutsBorderWidth()
        {
            var layoutItemsList = new List<LayoutPanel>();
            layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<EquityLayoutPanel>());
            layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<CryptoLayoutPanel>());
            layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<FuturesLayoutPanel>());
            layoutItemsList.AddRange(PlatformDockManager.GetItems().OfType<UtilityLayoutPanel>());

            foreach (var layoutItem in layoutItemsList)
            {
                var control = (layoutItem as LayoutPanel)?.Content as UserControl;

                if (control is not null)
                {
                    control.BorderThickness = this.WidgetBorderThickness;
                }
            }
        }

        /// <summary>
        /// Acts on the active widget only. Board views are skipped, as are widgets whose view model
        /// is not subscribable or holds StockInfo.Empty. Equity and Crypto symbols go to their
        /// order executors, and other trading types do nothing.
        /// </summary>
        private void CancelAllPendingWithSymbol()
        {
            LayoutPanel activeLayoutPanel = PlatformDockManager.ActiveDockItem as LayoutPanel;

            IViewFor view = (activeLayoutPanel?.Content as IViewFor);
            if (view is null) return;

            if (view.ViewModel is Platform.ViewModels.ViewModels.Market.Equity.BoardView.BoardViewModel ||
                view is CryptoBoardView) return;

            IViewModelSubscribable viewModelSubscribable = view.ViewModel as IViewModelSubscribable;
            if (viewModelSubscribable is null) return;

            if (viewModelSubscribable.Stock == DradaLix.Platform.Models.StockInfo.Empty) return;

            switch (viewModelSubscribable.TradingType)
            {
                case TradingType.Equity:
                    _equityOrdersExecutor.CancelAllSymbolPendingOrders(viewModelSubscribable.Stock.Symbol);
                    break;
                case TradingType.Crypto:
                    _cryptoOrdersExecutor.CancelAllSymbolPendingOrders(viewModelSubscribable.Stock.Symbol);
                    break;
            }
        }

        /// <summary>
        /// Binds a type named in a layout file only when it is the program's own (Platform.*,
        /// DradaLix.*) or a runtime value or collection of such types; any other type is refused.
        /// </summary>
        private sealed class LayoutSerializationBinder : Newtonsoft.Json.Serialization.DefaultSerializationBinder
        {
            /// <summary>
            /// Resolves the type with the default binder, then rejects anything IsLayoutType
            /// refuses by throwing JsonSerializationException, which aborts the whole
            /// deserialization.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                if (!IsLayoutType(type))
                    throw new Newtonsoft.Json.JsonSerializationException($"A layout may not hold the type {typeName}.");

                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type. For example, List&lt;T&gt; with T from a
            /// Platform. assembly passes on namespace and argument; Nullable&lt;int&gt; passes as a
            /// System value type with an allowed argument; System.Uri fails, being neither an own
            /// type nor a value type.
            /// </summary>
            private static bool IsLayoutType(Type type)
            {
                if (type.IsArray)
                    return IsLayoutType(type.GetElementType());

                var assemblyName = type.Assembly.GetName().Name;
                // Ownership is decided by assembly name prefix, not by namespace, so an assembly
                // named exactly "Platform" without the dot does not count as own.
                var isOwnType = assemblyName.StartsWith("Platform.") || assemblyName.StartsWith("DradaLix.");
                var isRuntimeType = type == typeof(string) || type == typeof(object) || type.IsValueType && (type.Namespace == "System" || type.Namespace == "System.Drawing")
                                    || type.Namespace == "System.Collections.Generic" || type.Namespace == "System.Collections.ObjectModel";
                // Generic arguments are checked recursively, so Dictionary<string, List<int>>
                // passes only because every nested argument passes as well.
                return (isOwnType || isRuntimeType) && type.GetGenericArguments().All(IsLayoutType);
            }
        }

        /// <summary>
        /// Builds an opaque brush from the model's red, green and blue values, each cast to byte.
        /// </summary>
        private Brush GetBorderBushFromColorModel(ColorModel colorModel)
        {
            return new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)colorModel.RgbColor.Red,
                                                                          (byte)colorModel.RgbColor.Green,
                                                                          (byte)colorModel.RgbColor.Blue));
        }
    }
}
