/*
 * Hosts the admin panel's risk-info section and lets the user edit four stock lists and the
 * available routes of the current account through two injected editor views. Button clicks go
 * through public Action properties to ShowEditorByType or ShowEditRoutesView, which hand the
 * chosen list to an editor. The editor's view model then raises OnApply, and the matching handler
 * overwrites that same list in place. OpenedStockEditor is the shared state that tells the apply
 * handler which of the four stock lists is being edited, and OnClose resets it. Dispose detaches
 * the handlers wired in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using DynamicData;
using DradaLix.Platform.Equity.Models.AccountInformation;
using ReactiveUI;
using Platform.Localization;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Equity;

namespace Platform.Wpf.Views.Equity.Management.AdminPanel
{
	[Export(typeof(IViewFor<IAdminPanelRiskInfoViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class AdminPanelRiskInfoControl : IViewFor<IAdminPanelRiskInfoViewModel>, ILocalizable
	{
		private IViewFor<IEditStocksViewModel> EditStocksView { get; }
		private IViewFor<IEditRoutesViewModel> EditRoutesView { get; }

		/// <summary>
		/// Tells which stock list the modal editor is showing. It is None when no stock editor is
		/// open, and apply events that arrive then are ignored.
		/// </summary>
		private StockEditorType OpenedStockEditor { get; set; }

		/// <summary>
		/// The constructor fills these actions and the button handlers below invoke them. Because
		/// they are public and combined with +=, handlers added from outside run alongside the
		/// built-in ones.
		/// </summary>
		public Action ShowEditShortAllowedStocks { get; set; }
		public Action ShowEditShortRestrictedStocks { get; set; }
		public Action ShowEditAllowedStocks { get; set; }
		public Action ShowEditRestrictedStocks { get; set; }
		public Action ShowEditAvailableRoutes { get; set; }

		public IAdminPanelRiskInfoViewModel ViewModel { get; set; }

		object IViewFor.ViewModel
		{
			get { return ViewModel; }
			set { ViewModel = (IAdminPanelRiskInfoViewModel)value; }
		}
		
		[ImportingConstructor]
		public AdminPanelRiskInfoControl(IAdminPanelRiskInfoViewModel viewModel, IViewFor<IEditStocksViewModel> editStocksView,
			IViewFor<IEditRoutesViewModel> editRoutesView)
		{
			InitializeComponent();

			LocalizationManager.Instance.Register(this);

			ViewModel = viewModel;
			DataContext = ViewModel;
			EditStocksView = editStocksView;
			EditRoutesView = editRoutesView;
			// The editor view models raise OnApply with the edited list, and these handlers copy
			// it back into the account's RiskInfo. Dispose removes them again.
			EditStocksView.ViewModel.OnApply += EditStocksViewOnApply;
			EditStocksView.ViewModel.OnClose += EditStocksViewOnClose;
			EditRoutesView.ViewModel.OnApply += EditRoutesViewOnApply;

			// Each stock button maps to one editor type, so a single method can open the shared
			// stock editor for any of the four lists.
			ShowEditShortAllowedStocks += () => ShowEditorByType(StockEditorType.ShortAllowedStocks);
			ShowEditShortRestrictedStocks +=
				() => ShowEditorByType(StockEditorType.ShortRestrictedStocks);
			ShowEditAllowedStocks += () => ShowEditorByType(StockEditorType.AllowedStocks);
			ShowEditRestrictedStocks += () => ShowEditorByType(StockEditorType.RestrictedStocks);
			ShowEditAvailableRoutes += ShowEditRoutesView;
		}

		private void ShowEditRoutesView()
		{
			// There is nothing to edit without an account. The cast below requires the injected
			// routes view to be an EditRoutesListView, or it throws InvalidCastException.
			if (ViewModel.AccountInfo == null)
			{
				return;
			}

			((EditRoutesListView) EditRoutesView).Show(ViewModel.AccountInfo.RiskInfo.AvailableRoutes);
		}

		private void EditRoutesViewOnApply(object sender, List<string> newRoutes)
		{
			if (ViewModel.AccountInfo == null)
			{
				return;
			}

			// Clearing and refilling keeps the same collection instance, so anything bound to
			// AvailableRoutes sees the new contents instead of a replaced reference.
			ViewModel.AccountInfo.RiskInfo.AvailableRoutes.Clear();
			ViewModel.AccountInfo.RiskInfo.AvailableRoutes.AddRange(newRoutes);
		}

		/// <summary>
		/// The stock editor view model raises OnClose when its window closes; after this, apply
		/// events no longer target any list.
		/// </summary>
		private void EditStocksViewOnClose()
		{
			OpenedStockEditor = StockEditorType.None;
		}

		private void EditStocksViewOnApply(object sender, List<string> newStocks)
		{
			if (OpenedStockEditor == StockEditorType.None || ViewModel.AccountInfo == null)
			{
				return;
			}

			// For example, with OpenedStockEditor set to RestrictedStocks and newStocks holding A
			// and B, RiskInfo.RestrictedStocks ends up holding exactly A and B, still as the same
			// collection instance.
			var stocks = SelectStocksByEditorType(OpenedStockEditor) ?? new ObservableCollection<string>();
			stocks.Clear();
			stocks.AddRange(newStocks);
		}

		private void ShowEditorByType(StockEditorType editorType)
		{
			if (ViewModel.AccountInfo == null)
			{
				return;
			}

			// This is set before the modal Show call because OnApply is raised while the dialog is
			// still open, and EditStocksViewOnApply reads this field to pick the target list.
			OpenedStockEditor = editorType;

			var stocks = SelectStocksByEditorType(editorType);
			// The cast requires the injected stock view to be an EditStockListView. Show blocks
			// until the dialog closes.
			var caption = SelectCaptionByEditorType(editorType);
			((EditStockListView) EditStocksView).Show(caption, stocks);
		}

		/// <summary>
		/// Maps an editor type to the matching RiskInfo collection. None or any other value throws,
		/// so callers check for None first and must already have confirmed that AccountInfo is not
		/// null.
		/// </summary>
		private ObservableCollection<string> SelectStocksByEditorType(StockEditorType editorType)
		{
			switch (editorType)
			{
				case StockEditorType.AllowedStocks:
					return ViewModel.AccountInfo.RiskInfo.AllowedStocks;
				case StockEditorType.RestrictedStocks:
					return ViewModel.AccountInfo.RiskInfo.RestrictedStocks;
				case StockEditorType.ShortAllowedStocks:
					return ViewModel.AccountInfo.RiskInfo.ShortAllowedStocks;
				case StockEditorType.ShortRestrictedStocks:
					return ViewModel.AccountInfo.RiskInfo.ShortRestrictedStocks;
				default:
					throw new ArgumentOutOfRangeException(nameof(editorType), editorType, null);
			}
		}

		public void Localize()
		{
			if (OpenedStockEditor == StockEditorType.None)
			{
				return;
			}

			SelectCaptionByEditorType(OpenedStockEditor);
		}

		/// <summary>
		/// Maps an editor type to its localized window caption. The caption is read from the
		/// resources at call time, so it follows the current UI language. None throws, as in
		/// SelectStocksByEditorType.
		/// </summary>
		private string SelectCaptionByEditorType(StockEditorType editorType)
		{
			switch (editorType)
			{
				case StockEditorType.AllowedStocks:
					return Localization.Properties.Resources.AllowedStocksEditor;
				case StockEditorType.RestrictedStocks:
					return Localization.Properties.Resources.RestrictedStocksEditor;
				case StockEditorType.ShortAllowedStocks:
					return Localization.Properties.Resources.ShortAllowedStocksEditor;
				case StockEditorType.ShortRestrictedStocks:
					return Localization.Properties.Resources.ShortRestrictedStocksEditor;
				default:
					throw new ArgumentOutOfRangeException(nameof(editorType), editorType, null);
			}
		}

		/// <summary>
		/// Removes the handlers attached in the constructor and disposes both editor views.
		/// AdminPanelView calls this when it tears itself down.
		/// </summary>
		public void Dispose()
		{
			LocalizationManager.Instance.Remove(this);
			EditStocksView.ViewModel.OnApply -= EditStocksViewOnApply;
			EditStocksView.ViewModel.OnClose -= EditStocksViewOnClose;
			EditRoutesView.ViewModel.OnApply -= EditRoutesViewOnApply;
			((EditStockListView) EditStocksView).Dispose();
			((EditRoutesListView) EditRoutesView).Dispose();
		}

		private void OnEditAllowedStocksButtonClick(object sender, RoutedEventArgs e) => ShowEditAllowedStocks?.Invoke();

		private void OnEditRestrictedStocksButtonClick(object sender, RoutedEventArgs e) => ShowEditRestrictedStocks?.Invoke();

		private void OnEditShortAllowedStocksButtonClick(object sender, RoutedEventArgs e) => ShowEditShortAllowedStocks?.Invoke();

		private void OnEditShortRestrictedStocksButtonClick(object sender, RoutedEventArgs e) => ShowEditShortRestrictedStocks?.Invoke();

		private void OnEditRoutesButtonClick(object sender, RoutedEventArgs e) => ShowEditAvailableRoutes?.Invoke();

		private void OnAccountInfoButtonClick(object sender, RoutedEventArgs e)
		{
			// Each click flips the expander between open and closed.
			AccountInfoExpander.IsExpanded = !AccountInfoExpander.IsExpanded;
		}

		private void OnRiskInfoButtonClick(object sender, RoutedEventArgs e)
		{
			RiskInfoExpander.IsExpanded = !RiskInfoExpander.IsExpanded;
		}
	}
}
