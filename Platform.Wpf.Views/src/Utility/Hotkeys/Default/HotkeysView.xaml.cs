/*
 * Hosts the platform hotkey editor in a modal CustomWindow and lets the user rebind the selected
 * row's gesture by pressing keys, or set it to None from a context menu. Unlike the custom hotkeys
 * view, it builds its own PlatformHotKeysViewModel and imports only the notification service. A
 * pressed gesture is rejected when a custom hotkey already uses it or a row in this grid already
 * shows it. Import and export use file dialogs opened in the Hotkeys folder under the platform
 * documents path, the same folder the custom view uses.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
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

namespace Platform.Wpf.Views.Utility.Hotkeys.Default;

[Export(typeof(IViewFor<PlatformHotKeysViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class HotkeysView : UserControl, IViewFor<PlatformHotKeysViewModel>, ILocalizable
{
    #region Private Properties
    /// <summary>
    /// Written into the Gesture cell by the context menu to mark a hotkey as having no gesture.
    /// </summary>
    private const string NoneText = "None";
    private CustomWindow Window { get; set; }
    private string Title { get; set; }
    private string DefaultHotkeysDirectory { get; } = $"{PlatformConstants.PlatformMyDocumentsPath}\\Hotkeys";
    private readonly INotificationService _notificationService;
    #endregion

    #region Public Properties
    public PlatformHotKeysViewModel ViewModel { get; set; }
    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (PlatformHotKeysViewModel)value;
    }
    #endregion

    #region Constructors
    [ImportingConstructor]
    public HotkeysView(INotificationService notificationService)
    {
        InitializeComponent();
        LocalizationManager.Instance.Register(this);
        // Created here rather than injected; DataContext and the Closing subscription below both
        // use this instance.
        ViewModel = new PlatformHotKeysViewModel();
        DataContext = ViewModel;
        _notificationService = notificationService;
        UpdateTitle();
        ViewModel.Closing += OnClosing;
    }
    #endregion

    #region Public Methods
    private void UpdateTitle()
        => Title = Platform.Localization.Properties.Resources.Hotkeys ?? "";

    /// <summary>
    /// Each call builds a new window. Close and OnClosing use Window, so they need Show to have run
    /// first; ShowDialog returns once the window closes.
    /// </summary>
    public void Show()
    {
        Window = new CustomWindow
        {
            Height = Platform.Wpf.Shared.Helpers.ViewSizeHelper.DefaultHotkeysSize.Height,
            Width = Platform.Wpf.Shared.Helpers.ViewSizeHelper.DefaultHotkeysSize.Width,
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
        // Attached before ShowDialog so that WindowOnClosing runs whichever way the window is
        // closed.
        Window.Closing += WindowOnClosing;
        Window.ShowDialog();
    }

    public void Close()
        => Window.Close();

    #endregion

    #region Private Methods
    /// <summary>
    /// Undoes the constructor's localization registration and both event subscriptions so that
    /// nothing calls into the closed view; the close is not cancelled.
    /// </summary>
    private void WindowOnClosing(object sender, CancelEventArgs cancelEventArgs)
    {
        LocalizationManager.Instance.Remove(this);
        Window.Closing -= WindowOnClosing;
        ViewModel.Closing -= OnClosing;
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs keyArgs)
    {
        // Every key press is consumed up front, so typed keys never edit the cell directly,
        // including keys rejected below.
        keyArgs.Handled = true;

        // There is no current-column check here, unlike the custom view: any valid hotkey pressed
        // while a row is selected targets that row's Gesture cell.
        if (Grid.SelectedItem == null || !HotKeyHelper.IsHotKeyValid(keyArgs.Key, keyArgs.KeyboardDevice.Modifiers))
            return;

        var newHotkeyShorcutText = HotKeyHelper.CreateHotKey(keyArgs)?.ToString();
        if (string.IsNullOrWhiteSpace(newHotkeyShorcutText))
            return;

        // The gesture must not already belong to a custom hotkey; together with the custom view's
        // check against platform gestures, this keeps the two sets apart.
        if (HotKeyManager.Instance.GetCustomHotKeysGestures().Select(x => x).Contains(newHotkeyShorcutText))
        {
            _notificationService.ShowNotificationAsync(
                new Notification("Invalid HotKey", "Custom HotKey with the same gesture already exist"));
            return;
        }

        // Then checks the gestures displayed in this grid, so two platform hotkeys cannot be given
        // the same pressed gesture.
        if (HotkeyAlreadyExists(newHotkeyShorcutText))
        {
            _notificationService.ShowNotificationAsync(
                new Notification("Invalid HotKey", "HotKey with the same gesture already exist"));
            return;
        }
        // Reached only when both checks pass.
        Grid.SetFocusedRowCellValue(HotkeysConstants.Gesture, newHotkeyShorcutText);
    }

    private void ImportHotkeysOnClick(object sender, RoutedEventArgs e)
    {
        var openFileDialog = new OpenFileDialog { Filter = "Hotkeys files (*.htk)|*.htk" };
        Directory.CreateDirectory(DefaultHotkeysDirectory);
        // Created first because the MEF DirectoryCatalog constructor throws for a missing folder;
        // FullPath is the absolute folder the dialog opens in.
        openFileDialog.InitialDirectory = new DirectoryCatalog(DefaultHotkeysDirectory, "*").FullPath;

        // Only a file the user confirms is loaded.
        if (openFileDialog.ShowDialog() == true)
            ViewModel.LoadFromFile(openFileDialog.FileName);
    }

    private void ExportHotkeysOnClick(object sender, RoutedEventArgs e)
    {
        var saveFileDialog = new SaveFileDialog
        {
            FileName = "Hotkeys",
            DefaultExt = ".htk",
            Filter = "Hotkeys file (.htk)|*.htk"
        };
        Directory.CreateDirectory(DefaultHotkeysDirectory);
        saveFileDialog.InitialDirectory = new DirectoryCatalog(DefaultHotkeysDirectory, "*").FullPath;

        // Cancelling the dialog writes nothing.
        if (saveFileDialog.ShowDialog() != true)
            return;

        try
        {
            ViewModel.SaveToFile(saveFileDialog.FileName);
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Walks indices 0 to the count minus one as grid rows, reads each row's displayed Gesture
    /// text, and matches it ordinally and case-sensitively. A null ItemsSource means no clash; a
    /// non-null one must implement ICollection, or the cast throws.
    /// </summary>
    private bool HotkeyAlreadyExists(string newHotkeyShortcutText)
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
    /// Handler for the view model's Closing event; closing the window leads to WindowOnClosing.
    /// </summary>
    private void OnClosing()
        => Window.Close();

    /// <summary>
    /// Writes None into the selected row's Gesture cell without the duplicate checks used for key
    /// presses, so several rows can hold None at once.
    /// </summary>
    private void ContextMenuNoneButton_OnClick(object sender, RoutedEventArgs keyArgs)
    {
        keyArgs.Handled = true;

        if (Grid.SelectedItem == null)
            return;

        Grid.SetFocusedRowCellValue(HotkeysConstants.Gesture, NoneText);
    }
    #endregion

    #region ILocalizable
    /// <summary>
    /// Refreshes Title, which the next Show uses as the caption.
    /// </summary>
    public void Localize()
        => UpdateTitle();
    #endregion
}
