/*
 * A modal dialog for editing a list of route strings. Show passes the routes to the view model,
 * then builds a fixed 300 by 400 centered CustomWindow with this view as its content and a
 * localized caption. It blocks in ShowDialog until the window closes. The view model's OnClose
 * event closes the window, and Localize resets the caption while a window exists. Dispose removes
 * the localization registration and the OnClose handler.
 */
using DevExpress.Xpf.Grid;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.Localization;

namespace Platform.Wpf.Views.Crypto.CryptoManagement.AdminPanel;

[Export(typeof(IViewFor<IEditCryptoRoutesViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class EditCryptoRoutesListView : IViewFor<IEditCryptoRoutesViewModel>, ILocalizable
{
    /// <summary>
    /// Each Show replaces this with a new window, so Close and UpdateTitle always act on the most
    /// recent one. It is null before the first Show.
    /// </summary>
    private CustomWindow EditRoutesWindow { get; set; }

    #region Public Properties

    public IEditCryptoRoutesViewModel ViewModel { get; set; }

    #endregion
    #region IViewFor implementation

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (IEditCryptoRoutesViewModel)value;
    }

    #endregion
    #region Construction

    [ImportingConstructor]
    public EditCryptoRoutesListView(IEditCryptoRoutesViewModel viewModel)
    {
        InitializeComponent();

        ViewModel = viewModel;
        DataContext = ViewModel;
        LocalizationManager.Instance.Register(this);
        
        // Lets the view model close the dialog, which makes the pending ShowDialog call in Show
        // return.
        ViewModel.OnClose += Close;
    }

    #endregion
    #region Public methods

    private void Close()
    {
        EditRoutesWindow.Close();
    }

    public void Dispose()
    {
        LocalizationManager.Instance.Remove(this);
        ViewModel.OnClose -= Close;
    }

    public void Show(ObservableCollection<string> routes)
    {
        // The routes are handed to the view model before the window is built, so the content
        // already has them when it appears.
        ViewModel.SetRoutesList(routes);

        EditRoutesWindow = new CustomWindow
        {
            AllowsTransparency = false,
            Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
            Width = 300,
            Height = 400,
            ResizeMode = ResizeMode.NoResize,
            WindowStartupLocation = WindowStartupLocation.CenterScreen
        };
        EditRoutesWindow.SetButtonsVisibility();

        EditRoutesWindow.SetContent(this);
        // Sets the caption now; UpdateTitle sets it again if the language changes while the window
        // is open.
        EditRoutesWindow.SetCaption(Platform.Localization.Properties.Resources.EditRoutes);

        // ShowDialog blocks the caller until the window closes, through OnClose or the user.
        EditRoutesWindow.ShowDialog();
    }

    #endregion

    public void Localize()
    {
        UpdateTitle();
    }

    private void UpdateTitle()
    {
        // Before the first Show no window exists, so a language change has nothing to update.
        if (EditRoutesWindow == null)
            return;

        EditRoutesWindow.SetCaption(Platform.Localization.Properties.Resources.EditRoutes);
    }
}
