/*
 * Lets the user add colour slots in a modal window: each colour picked in the PopupColorEdit
 * becomes a new non-default SlotModel that is handed to the view model. A new slot is named with
 * the first free LinkedSlot number, found by scanning the existing slot texts in order. The view
 * builds its own SlotsManagerViewModel, which can ask for closing through OnClosing; the window's
 * Closing handler undoes the localization registration and that subscription.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using Platform.Localization;
using Platform.Shared.Managers;
using Platform.Shared.Models;
using Platform.ViewModels.ViewModels.Utility.Slots;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;

namespace Platform.Wpf.Views.Utility.Slots;

public partial class SlotsManagerView : UserControl,ILocalizable
{
    #region Private Properties
    private string Title { get; set; }
    private CustomWindow Window { get; set; }
    /// <summary>
    /// Declared as the interface, but the constructor always assigns a SlotsManagerViewModel.
    /// </summary>
    private ISlotsManagerViewModel ViewModel { get; }
    #endregion

    #region Constructors
    public SlotsManagerView()
    {
        InitializeComponent();
        LocalizationManager.Instance.Register(this);
        ViewModel = new SlotsManagerViewModel();
        DataContext = ViewModel;
        ViewModel.OnClosing += ViewModelOnClosing;
        UpdateTitle();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Window stays null until this runs, so Close and ViewModelOnClosing need Show first;
    /// ShowDialog blocks until the window closes.
    /// </summary>
    public void Show()
    {
        Window = new CustomWindow
        {
            Height = ViewSizeHelper.DefaultSlotsManagerSize.Height,
            Width = ViewSizeHelper.DefaultSlotsManagerSize.Width,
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
        Window.Closing += WindowOnClosing;
        Window.ShowDialog();
    }

    public void Close()
        => Window.Close();
    #endregion

    #region Private Methods
    private void ViewModelOnClosing()
        => Window.Close();

    /// <summary>
    /// Detaches the localization registration and the view model event so that neither calls into
    /// the closed view.
    /// </summary>
    private void WindowOnClosing(object sender, CancelEventArgs cancelEventArgs)
    {
        LocalizationManager.Instance.Remove(this);
        Window.Closing -= WindowOnClosing;
        ViewModel.OnClosing -= ViewModelOnClosing;
    }

    private void ColorEdit_OnColorChanged(object sender, RoutedEventArgs e)
    {
        // Only the R, G and B channels go into the slot's RgbColor, so alpha is dropped; ColorName
        // keeps the colour's own string form.
        var color = ((PopupColorEdit)sender).Color;
        var rgbColor = new RgbColor(color.R, color.G, color.B);
        // Runs on every colour change and adds one slot per change; Id is derived from the RGB
        // value.
        var slot = new SlotModel
        {
            Id = rgbColor.GetRgbId(),
            Text = GetSlotText(),
            ColorName = color.ToString(),
            RgbColor = rgbColor,
            IsDefault = false
        };
        ViewModel.AddSlot(slot);
    }

    /// <summary>
    /// Scans slot texts in list order with a counter starting at 0, skipping empty slots. Each text
    /// equal to LinkedSlot n advances the counter, and the first other text stops the scan and
    /// takes LinkedSlot n. For example, LinkedSlot 0, LinkedSlot 1, Red gives LinkedSlot 2, while
    /// LinkedSlot 0, LinkedSlot 2 gives LinkedSlot 1.
    /// </summary>
    private string GetSlotText()
    {
        var slotTexts = ViewModel.Slots.Select(slot => slot.Text).ToArray();
        var slotText = "";
        var linkedSlotNumber = 0;
        foreach (var t in slotTexts)
        {
            if (string.Equals(t, SlotsManager.EmptySlot.Text))
                continue;
            if (string.Equals($"LinkedSlot {linkedSlotNumber}", t))
            {
                linkedSlotNumber++;
                continue;
            }

            slotText = $"LinkedSlot {linkedSlotNumber}";
            linkedSlotNumber++;
            break;
        }

        // Reached when every text matched or was empty; an empty list yields LinkedSlot 0.
        if (string.IsNullOrEmpty(slotText))
            slotText = $"LinkedSlot {linkedSlotNumber}";
        return slotText;
    }
    #endregion

    #region ILocalizable
    public void Localize()
        => UpdateTitle();

    /// <summary>
    /// Show reads Title as the window caption.
    /// </summary>
    private void UpdateTitle()
        => Title = Platform.Localization.Properties.Resources.SlotsManager ?? "";
    #endregion
}
