/*
 * Shows the stock-list editor as a modal window and closes it when the view model raises OnClose.
 * Show loads the list into the view model, wraps this view in a new fixed-size CustomWindow and
 * blocks in ShowDialog. Pressing Enter in the symbol box runs the add command.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using ReactiveUI;
using Platform.Localization;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Equity;
using Platform.Wpf.Shared.Controls.Windows;

namespace Platform.Wpf.Views.Equity.Management.AdminPanel
{
    [Export(typeof(IViewFor<IEditStocksViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class EditStockListView : IViewFor<IEditStocksViewModel>
	{
		public IEditStocksViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (IEditStocksViewModel)value; }
        }

        /// <summary>
        /// A new window replaces this one on every Show call. Close acts on the most recent window,
        /// so Show must have run first.
        /// </summary>
        private CustomWindow EditStockWindow { get; set; }
        
        [ImportingConstructor]
        public EditStockListView (IEditStocksViewModel viewModel)
		{
			InitializeComponent ();
            ViewModel = viewModel;
            DataContext = ViewModel;
            // The host risk-info control listens to this same event to reset its open-editor
            // state. Dispose unsubscribes this handler.
            ViewModel.OnClose += Close;
		}

        private void Close()
        {
            EditStockWindow.Close();
        }

        public void Dispose()
        {
            ViewModel.OnClose -= Close;
        }

        public void Show(string caption, ObservableCollection<string> stocks)
        {
	        // The list goes to the view model before the window is built, so the content is in
	        // place when the dialog appears.
	        ViewModel.SetStocksList(stocks);

            // Width 300, Height 400 and NoResize give a fixed-size dialog centered on screen.
            // Language follows the current culture, so bindings format values with it.
            EditStockWindow = new CustomWindow
            {
                AllowsTransparency = false,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                Width = 300,
                Height = 400,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            EditStockWindow.SetButtonsVisibility();
            EditStockWindow.SetContent(this);
            EditStockWindow.SetCaption(caption);
            // ShowDialog blocks the caller until the window closes, so Show returns only after the
            // edit ends.
            EditStockWindow.ShowDialog();
        }

        private void NewSymbolTextBoxOnKeyUp (object sender, KeyEventArgs e)
        {
            // Enter triggers AddCommand with a null parameter; other keys are ignored.
            if (e.Key == Key.Return)
            {
                ((ICommand)ViewModel.AddCommand).Execute(null);
            }
        }
    }
}
