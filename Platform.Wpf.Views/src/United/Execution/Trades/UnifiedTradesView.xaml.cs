/*
 * Code-behind for a docked trades grid, exported through MEF as the view for the unified trades
 * view model, with the view model as its DataContext. The constructor hooks the view model's
 * dispose, settings and import/export events. It also listens on the message bus for the
 * LayoutPanel that hosts this view so it can set the panel caption. Grid column layout is read
 * from the view model's settings on first load and on import, and written back on export and on
 * view-model dispose. A change of IsEnabled tears everything down. A click on a trade row
 * publishes its symbol to a linked slot.
 */
#pragma warning disable PHA009
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Models.ExecutionData;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Messages;
using Platform.Shared.Models.Grid;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Settings.Execution;
using Platform.ViewModels.ViewModels.Execution.Trades;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Views.Equity.Execution.Trades;
using ReactiveUI;

namespace Platform.Wpf.Views.United.Execution.Trades
{
	[Export(typeof(IViewFor<IUnifiedTradesViewModel>))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class UnifiedTradesView : IViewFor<IUnifiedTradesViewModel>, ILocalizable
	{
		/// <summary>
		/// Cast to TradesSettingsView in ShowSettings and OnIsEnabledChanged, so the injected view
		/// must be that concrete type.
		/// </summary>
		private IViewFor<ITradesSettingsViewModel> SettingsView { get; }

		/// <summary>
		/// Holds the bus subscription so OnIsEnabledChanged can dispose it.
		/// </summary>
		private IDisposable Subscriptions { get; }

		public IUnifiedTradesViewModel ViewModel { get; set; }

		object IViewFor.ViewModel
		{
			get => ViewModel;
			// Throws InvalidCastException if the assigned object is not an
			// IUnifiedTradesViewModel.
			set => ViewModel = (IUnifiedTradesViewModel)value;
		}

		/// <summary>
		/// Null until the bus delivers the panel hosting this view; UpdateTitle does nothing before
		/// then.
		/// </summary>
		private LayoutPanel LayoutPanel { get; set; }

		/// <summary>
		/// Is the currently selected (and intentionally by click) symbol in the grid view.
		/// </summary>
		private string PreviousSymbol { get; set; } = string.Empty;

		public CultureInfo Culture { get; set; } = new("en-US", false);

		/// <summary>
		/// Initializes a new instance of the <see cref="UnifiedTradesView"/> class.
		/// </summary>
		[ImportingConstructor]
		public UnifiedTradesView(IUnifiedTradesViewModel viewModel, IViewFor<ITradesSettingsViewModel> settingsView)
		{
			this.InitializeComponent();
			LocalizationManager.Instance.Register(this);

			this.SettingsView = settingsView;
			this.ViewModel = viewModel;
			this.DataContext = this.ViewModel;
			this.ViewModel.AddComponent(settingsView.ViewModel as IComponent);
			this.Loaded += this.OnLoaded;
			this.IsEnabledChanged += this.OnIsEnabledChanged;

			this.SubscribeViewModelEvents();

			// Every LayoutPanel sent on the bus reaches this handler, so panels hosting other
			// content are filtered out below.
			var subscriptionPanelHasBeenCreated = MessageBus.Current.Listen<LayoutPanel>()
				.Subscribe(panel =>
				{
					if (panel == null)
					{
						return;
					}

					if (!Equals(panel.Content, this))
					{
						return;
					}

					this.LayoutPanel = panel;

					this.UpdateTitle();
				});

			this.Grid.ExpandAllGroups();

			// Also sets the default descending sort on Date and Time, after the groups are
			// expanded.
			this.Subscriptions = new CompositeDisposable(subscriptionPanelHasBeenCreated);

			this.InitializeSorting();
		}

		/// <inheritdoc/>
		public void Localize()
		{
			UpdateTitle();
		}

		private void SubscribeViewModelEvents()
		{
			this.ViewModel.OnDispose += this.OnDispose;
			this.ViewModel.ShowSettings += this.ShowSettings;
			this.ViewModel.OnSettingsImport += this.OnSettingsImport;
			this.ViewModel.OnSettingsExport += this.OnSettingsExport;
		}

		private void UnsubscribeViewModelEvents()
		{
			this.ViewModel.OnDispose -= this.OnDispose;
			this.ViewModel.ShowSettings -= this.ShowSettings;
			this.ViewModel.OnSettingsImport -= this.OnSettingsImport;
			this.ViewModel.OnSettingsExport -= this.OnSettingsExport;
		}

		private void ShowSettings()
		{
			((TradesSettingsView)this.SettingsView).Show();
		}

		private void OnSettingsExport()
		{
			// Copies the grid's current summaries and column layout into settings so the export
			// carries what the user sees.
			this.ViewModel.Settings.GridSummaryItems = this.Grid.TotalSummary.GetSummaryItems();
			this.SaveGridColumnsToSettings();
		}

		private void OnSettingsImport()
		{
			// Columns are applied before the summaries so the summaries bind to the restored
			// column set.
			this.LoadGridColumnsFromSettings();
			this.Grid.TotalSummary.UpdateGridSummary(this.ViewModel.Settings.GridSummaryItems);
		}

		private void UpdateTitle()
		{
			if (this.LayoutPanel == null)
			{
				return;
			}

			this.LayoutPanel.Caption = Platform.Localization.Properties.Resources.Trades;
		}
		private void OnDispose()
		{
			this.SaveGridColumnsToSettings();
		}

		/// <summary>
		/// Sets the sort order for all sorted columns.
		/// </summary>
		private void InitializeSorting()
		{
			this.Date.SortOrder = ColumnSortOrder.Descending;
			this.Time.SortOrder = ColumnSortOrder.Descending;
		}

		/// <summary>
		/// Loads the columns order, filter and grouping from settings to the <see cref="Grid"/>.
		/// </summary>
		private void LoadGridColumnsFromSettings()
		{
			// Missing settings are replaced with a default model before columns are read.
			if (this.ViewModel.Settings.GridSettings == null)
			{
				this.ViewModel.Settings.GridSettings = new GridSettingsModel();
			}

			// Stored sort and grouping for the first three columns are overridden every time: all
			// three descend and the first column is the group. This assumes Columns holds at least
			// three entries.
			this.ViewModel.Settings.GridSettings.Columns[0].SortOrder = SortOrder.Descending;
			this.ViewModel.Settings.GridSettings.Columns[1].SortOrder = SortOrder.Descending;
			this.ViewModel.Settings.GridSettings.Columns[2].SortOrder = SortOrder.Descending;

			this.ViewModel.Settings.GridSettings.Columns[0].GroupIndex = 0;

			this.Grid.ExpandAllGroups();

			GridHelper.GetGridColumns(this.ViewModel.Settings.GridSettings.Columns, this.Grid);
		}

		/// <summary>
		/// Saves the columns order, filter and grouping to settings from the <see cref="Grid"/>.
		/// </summary>
		private void SaveGridColumnsToSettings()
		{
			// Only the Columns list is created here; GridSettings itself must already exist.
			if (this.ViewModel.Settings.GridSettings.Columns == null)
			{
				this.ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();
			}

			GridHelper.SetGridColumns(this.ViewModel.Settings.GridSettings.Columns, this.Grid);
		}

		private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Runs on the first IsEnabled change either way, true or false, and unhooks itself, so
			// this teardown happens once.
			LocalizationManager.Instance.Remove(this);
			this.Subscriptions.Dispose();

			this.IsEnabledChanged -= this.OnIsEnabledChanged;
			this.UnsubscribeViewModelEvents();

			((TradesSettingsView)this.SettingsView).Dispose();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			this.LoadGridColumnsFromSettings();
			this.Grid.ExpandAllGroups();

			// Detached so later Loaded events, such as when the panel is re-docked, do not reapply
			// stored settings over the user's layout.
			this.Loaded -= this.OnLoaded;

			this.Table.BestFitColumns();
		}

		private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
		{
			this.Grid.View.ShowColumnChooser();
		}

		private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
		{
			this.Table.ShowFilterEditor(null);
		}

		private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
		{
			// The name is "Trades_" followed by day, month and two-digit year joined by
			// underscores.
			SaveFileDialog saveFileDialog = new()
			{
				FileName = $"Trades_{DateTime.Now:dd_MM_yy}",
				DefaultExt = ".xls",
				Filter = "TradesFile file (.xls)|*.xls",
			};

			// Creating the folder first means the catalog, used here only to resolve the full
			// path, has an existing directory.
			Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
			saveFileDialog.InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

			var result = saveFileDialog.ShowDialog();
			// ShowDialog returns null or false when the user cancels; nothing is exported then.
			if (result != true)
			{
				return;
			}

			try
			{
				this.Table.ExportToXls(saveFileDialog.FileName);
			}
			catch (Exception ex)
			{
				// Export failures are shown to the user rather than thrown out of the click
				// handler.
				MessageBox.Show(ex.Message);
			}
		}

		private void Table_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (sender is not TableView tableView)
			{
				return;
			}

			var hitInfo = tableView.CalcHitInfo(e.OriginalSource as DependencyObject);
			// Clicks on headers, empty space and other non-row areas are ignored.
			if (!hitInfo.InRow)
			{
				return;
			}

			var rowData = (RowData)tableView.GetRowElementByRowHandle(hitInfo.RowHandle).DataContext;
			// Rows that are not equity trade records carry no symbol and are skipped.
			var row = rowData.Row as EquityTradeRecordModel;

			if (row == null)
			{
				return;
			}

			this.PreviousSymbol = row.Symbol;

			// A LinkedSlotId of zero means the view is not linked, so the symbol is only
			// remembered locally.
			if (this.ViewModel.LinkedSlotId != 0)
			{
				MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(row.Symbol, this.ViewModel.LinkedSlotId, this.ViewModel));
			}
		}

		private void FocusSymbolItem_Click(object sender, RoutedEventArgs e)
		{
			if (sender is MenuItem menuItem)
			{
				// Passes the menu item's checked state, so unchecking turns symbol focus off.
				this.ViewModel.FocusToSymbol(menuItem.IsChecked);
			}
		}
	}
}
