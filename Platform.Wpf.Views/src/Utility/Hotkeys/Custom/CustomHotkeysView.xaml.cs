/*
 * Hosts the custom hotkey editor inside a modal CustomWindow and turns key presses into gesture
 * strings for the grid's focused row. The view model is injected, set as DataContext, and asks for
 * closing through its OnClosing event. The window's Closing handler undoes the localization
 * registration and both event subscriptions. A key press is accepted only when a row is selected,
 * the Gesture column is current, and the gesture is neither a platform hotkey gesture nor already
 * shown in this grid. Import and export open file dialogs in the Hotkeys folder under the platform
 * documents path and pass the chosen path to the view model.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.ComponentModel.Composition.Hosting;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Models;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Shared.Services;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.ViewModels;
using ReactiveUI;

namespace Platform.Wpf.Views.Utility.Hotkeys.Custom;

[Export(typeof(IViewFor<CustomHotKeysViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CustomHotkeysView : UserControl, IViewFor<CustomHotKeysViewModel>, ILocalizable
{
    #region Private Properties
    private string Title { get; set; }
    private LayoutPanel LayoutPanel { get; set; }
    private CustomWindow Window { get; set; }
    /// <summary>
    /// The folder is created before each file dialog, so it need not exist when the view is built.
    /// </summary>
    private string DefaultCustomHotkeysDirectory { get; } = $"{PlatformConstants.PlatformMyDocumentsPath}\\Hotkeys";
    private readonly INotificationService _notificationService;
    #endregion

    #region Public Properties
    public CustomHotKeysViewModel ViewModel { get; set; }
    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (CustomHotKeysViewModel)value;
    }
    #endregion

    #region Constructors
    [ImportingConstructor]
    public CustomHotkeysView(CustomHotKeysViewModel viewModel, INotificationService notificationService)
    {
        InitializeComponent();
        // Registered so that Localize refreshes the title when the culture changes;
        // WindowOnClosing removes the registration.
        LocalizationManager.Instance.Register(this);
        ViewModel = viewModel;
        DataContext = ViewModel;
        // Title must be set before Show, which copies it into the window caption.
        UpdateTitle();
        ViewModel.OnClosing += OnClosing;
        _notificationService = notificationService;
    }
    #endregion

    #region Public Methods
    private void UpdateTitle()
        => Title = Platform.Localization.Properties.Resources.CustomHotkeys ?? "";

    /// <summary>
    /// Builds a new window on each call. Window stays null until then, so Close and OnClosing need
    /// Show to have run first. ShowDialog blocks until the window is closed.
    /// </summary>
    public void Show()
    {
        Window = new CustomWindow
        {
            Height = ViewSizeHelper.DefaultCustomHotkeysSize.Height,
            Width = ViewSizeHelper.DefaultCustomHotkeysSize.Width,
            Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
            ResizeMode = ResizeMode.NoResize,
            WindowStartupLocation = WindowStartupLocation.CenterScreen,
            VerticalContentAlignment = VerticalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch
        };
        Window.SetContent(this);
        Window.SetCaption(Title);
        Window.SetButtonsVisibility();
        // Attached before ShowDialog so that cleanup runs however the window closes: from its
        // buttons, from Close, or from the view model.
        Window.Closing += WindowOnClosing;
        Window.ShowDialog();
    }

    public void Close()
        => Window.Close();

    #endregion

    #region Private Methods
    /// <summary>
    /// Detaches what the constructor and Show attached, so the localization manager and view model
    /// no longer call into a closed view; the close itself is never cancelled here.
    /// </summary>
    private void WindowOnClosing(object sender, CancelEventArgs cancelEventArgs)
    {
        LocalizationManager.Instance.Remove(this);
        Window.Closing -= WindowOnClosing;
        ViewModel.OnClosing -= OnClosing;
    }
    private void OnPreviewKeyDown(object sender, KeyEventArgs keyArgs)
    {
        // Every key is marked handled before any check, so even rejected keys never reach the
        // grid's editor; the cell changes only through SetFocusedRowCellValue below.
        keyArgs.Handled = true;

        // The key is ignored unless a row is selected, the key and modifiers form a valid hotkey,
        // and the current column is Gesture.
        if (Grid.SelectedItem == null
            || !HotKeyHelper.IsHotKeyValid(keyArgs.Key, keyArgs.KeyboardDevice.Modifiers)
            || !object.Equals(Grid.CurrentColumn, Gesture)
           )
            return;

        var hotkey = HotKeyHelper.CreateHotKey(keyArgs);
        var newHotkeyShorcutText = hotkey?.ToString();
        if (string.IsNullOrWhiteSpace(newHotkeyShorcutText))
            return;

        // A custom gesture may not reuse one already bound to a platform hotkey; the default
        // hotkeys view makes the mirror check against custom gestures.
        if (HotKeyManager.Instance.GetHotKeysGestures().Contains(newHotkeyShorcutText))
        {
            _notificationService.ShowNotificationAsync(
                new Notification("Invalid HotKey", "HotKey with the same gesture already exist"));
            return;

        }

        // Duplicates among the rows shown here are then rejected as well, including rows edited in
        // this session.
        if (CustomHotkeyAlreadyExists(newHotkeyShorcutText))
        {
            _notificationService.ShowNotificationAsync(
                new Notification("Invalid HotKey", "Custom HotKey with the same gesture already exist"));
            return;

        }
        // Reached only when both duplicate checks pass.
        Grid.SetFocusedRowCellValue(HotkeysConstants.Gesture, newHotkeyShorcutText);
    }

    private void ImportHotkeysOnClick(object sender, RoutedEventArgs routedEventArgs)
    {
        var openFileDialog = new OpenFileDialog { Filter = "Hotkeys files (*.htk)|*.htk" };
        Directory.CreateDirectory(DefaultCustomHotkeysDirectory);
        // The MEF DirectoryCatalog constructor throws for a missing folder, which is why
        // CreateDirectory runs first; FullPath is the absolute folder the dialog opens in.
        openFileDialog.InitialDirectory = new DirectoryCatalog(DefaultCustomHotkeysDirectory, "*").FullPath;

        // A file is loaded only when the user confirms it, so cancelling leaves the list
        // unchanged.
        if (openFileDialog.ShowDialog() == true)
            ViewModel.LoadFromFile(openFileDialog.FileName);
    }


    private void ExportHotkeysOnClick(object sender, RoutedEventArgs routedEventArgs)
    {
        var saveFileDialog = new SaveFileDialog
        {
            FileName = "CustomHotkeys",
            DefaultExt = ".htk",
            Filter = "Hotkeys files file (.htk)|*.htk"
        };
        Directory.CreateDirectory(DefaultCustomHotkeysDirectory);
        saveFileDialog.InitialDirectory = new DirectoryCatalog(DefaultCustomHotkeysDirectory, "*").FullPath;

        if (saveFileDialog.ShowDialog() != true)
            return;

        // Errors while writing, such as an unwritable path, are shown as a notification carrying
        // the exception message instead of escaping the click handler.
        try
        {
            ViewModel.SaveToFile(saveFileDialog.FileName);
        }
        catch (Exception ex)
        {
            _notificationService.ShowNotificationAsync(
                new Notification("Export failed", ex.Message));
        }
    }

    /// <summary>
    /// Treats each index from 0 to the item count minus one as a row and compares its displayed
    /// Gesture text using an ordinal, case-sensitive match. With no ItemsSource there is nothing to
    /// clash with; a non-null ItemsSource must implement ICollection, or the cast throws.
    /// </summary>
    private bool CustomHotkeyAlreadyExists(string newHotkeyShortcutText)
    {
        if (Grid.ItemsSource == null)
            return false;

        for (var i = 0; i < ((ICollection)Grid.ItemsSource).Count; i++)
        {
            var hotkeyText = Grid.GetCellDisplayText(i, Gesture);
            if (string.Equals(newHotkeyShortcutText, hotkeyText))
                return true;
        }

        return false;
    }

    /// <summary>
    /// The view model raises this to ask the view to close; closing the window then runs
    /// WindowOnClosing.
    /// </summary>
    private void OnClosing()
        => Window.Close();
    #endregion

    #region ILocalizable
    /// <summary>
    /// Refreshes Title, which Show reads when it builds the window.
    /// </summary>
    public void Localize()
        => UpdateTitle();
    #endregion
}
