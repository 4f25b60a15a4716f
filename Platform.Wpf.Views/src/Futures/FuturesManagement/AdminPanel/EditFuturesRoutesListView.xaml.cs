/*
 * Shows a route-editing view inside a fixed-size modal CustomWindow. Show passes the routes to the
 * view model, builds the window around this view and blocks until the window closes. The view
 * model's OnClose event closes that window, and Localize sets its caption again. Dispose detaches
 * the view from the localization manager and from the view model's event.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Futures;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Views.Futures.FuturesManagement.AdminPanel
{
  [Export(typeof(IViewFor<IEditFuturesRoutesViewModel>))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public partial class EditFuturesRoutesListView : IViewFor<IEditFuturesRoutesViewModel>, ILocalizable
  {
    #region Properties

    /// <summary>
    /// A new window is created by each Show call. It stays null until the first Show, and
    /// UpdateTitle checks for that.
    /// </summary>
    private CustomWindow EditRoutesWindow { get; set; }

    public IEditFuturesRoutesViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
      get { return ViewModel; }
      set { ViewModel = (IEditFuturesRoutesViewModel)value; }
    }

    #endregion

    #region Constructor

    [ImportingConstructor]
    public EditFuturesRoutesListView(IEditFuturesRoutesViewModel viewModel)
    {
      InitializeComponent();

      ViewModel = viewModel;
      DataContext = ViewModel;

      LocalizationManager.Instance.Register(this);

      // Lets the view model close the dialog. Dispose removes this handler so the view model no
      // longer references the view.
      ViewModel.OnClose += Close;
    }

    #endregion

    #region Methods

    private void Close()
    {
      EditRoutesWindow.Close();
    }

    public void Dispose()
    {
      LocalizationManager.Instance.Remove(this);
      ViewModel.OnClose -= Close;
    }

    #endregion

    #region Methods

    #region UI

    /// <summary>
    /// The routes reach the view model before the window exists, so the list is already loaded when
    /// the dialog appears. ShowDialog does not return until the window closes, either through
    /// OnClose or by the user.
    /// </summary>
    public void Show(ObservableCollection<string> routes)
    {
      ViewModel.SetRoutesList(routes);
      EditRoutesWindow = new CustomWindow
      {
        AllowsTransparency = false,
        Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
        Width = 300,
        Height = 400,
        ResizeMode = System.Windows.ResizeMode.NoResize,
        WindowStartupLocation = WindowStartupLocation.CenterScreen
      };
      EditRoutesWindow.SetButtonsVisibility();
      EditRoutesWindow.SetContent(this);
      EditRoutesWindow.SetCaption(Platform.Localization.Properties.Resources.EditRoutes);
      EditRoutesWindow.ShowDialog();
    }

    #region Localization

    public void Localize()
    {
      UpdateTitle();
    }

    private void UpdateTitle()
    {
      // Skips the caption update when Localize arrives before any Show call has created a window.
      if (EditRoutesWindow == null)
        return;

      EditRoutesWindow.SetCaption(Platform.Localization.Properties.Resources.EditRoutes);
    }

    #endregion

    #endregion

    #endregion
  }
}
