/*
 * Activity grid view exported through MEF, one instance per import, that turns its view model's
 * events into grid actions. These actions are account filtering, saving or loading column layouts
 * and opening a settings window. It listens on the ReactiveUI message bus for the docking
 * LayoutPanel hosting it and sets that panel's localized caption, refreshed by LocalizationManager
 * through Localize. Its first IsEnabled change tears everything down. Toolbar handlers open the
 * column chooser and filter editor and export the table to an xls file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Docking;
using DradaLix.Platform.Unified.Execution;
using Microsoft.Win32;
using Platform.ViewModels.ViewModels.Execution.Activity;
using Platform.Localization;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Helpers;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Models.Grid;
using ReactiveUI;
using Platform.Wpf.Views.Equity.Execution.Activity;

namespace Platform.Wpf.Views.United.Execution.Activity
{
	/// <summary>
	///   Interaction logic for UnifiedActivityView.xaml
	/// </summary>
	[Export(typeof(IViewFor<ActivityViewModel<UnifiedActivityService>>))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class UnifiedActivityView : IViewFor<ActivityViewModel<UnifiedActivityService>>, ILocalizable
	{

		/// <summary>
		/// ShowSettings and the teardown cast this to ActivitySettingsView, so another
		/// implementation would throw InvalidCastException there.
		/// </summary>
		private ReactiveUI.IViewFor<IActivitySettingsViewModel> SettingsView { get; }

		private IDisposable LayoutPanelSubscription { get; }

		private LayoutPanel LayoutPanel { get; set; }

		public ActivityViewModel<UnifiedActivityService> ViewModel { get; set; }

		object IViewFor.ViewModel
		{
			get => ViewModel;
			set => ViewModel = (ActivityViewModel<UnifiedActivityService>)value;
		}
		[ImportingConstructor]
		public UnifiedActivityView(ActivityViewModel<UnifiedActivityService> viewModel, ReactiveUI.IViewFor<IActivitySettingsViewModel> settingsView)
		{
			InitializeComponent();

			LocalizationManager.Instance.Register(this);

			SettingsView = settingsView;

			ViewModel = viewModel;
			DataContext = ViewModel;
			// The as-cast passes null when the settings view model does not implement IComponent.
			ViewModel.AddComponent(settingsView.ViewModel as IComponent);

			Loaded += OnLoaded;
			IsEnabledChanged += OnIsEnabledChanged;

			SubscribeViewModelEvents();

			// The bus delivers every published LayoutPanel; only the one whose Content is this
			// view is kept, so captions of panels hosting other views are never overwritten.
			LayoutPanelSubscription = MessageBus
				.Current
				.Listen<LayoutPanel>()
				.Subscribe(panel =>
				{
					if (panel == null) { return; }
					if (!Equals(panel.Content, this)) { return; }

					LayoutPanel = panel;
					UpdateTitle();
				});

			Grid.ExpandAllGroups();
		}

		public void Localize()
		{
			UpdateTitle();
		}

		private void SubscribeViewModelEvents()
		{
			ViewModel.ApplyFilter += ApplyFilter;
			ViewModel.OnDispose += OnDispose;
			ViewModel.ShowSettings += ShowSettings;
			ViewModel.OnSettingsImport += OnSettingsImport;
			ViewModel.OnSettingsExport += OnSettingsExport;
		}

		private void UnsubscribeViewModelEvents()
		{
			ViewModel.ApplyFilter -= ApplyFilter;
			ViewModel.OnDispose -= OnDispose;
			ViewModel.ShowSettings -= ShowSettings;
			ViewModel.OnSettingsImport -= OnSettingsImport;
			ViewModel.OnSettingsExport -= OnSettingsExport;
		}

		private void UpdateTitle()
		{
			if (LayoutPanel == null) { return; }

			LayoutPanel.Caption = Platform.Localization.Properties.Resources.Activity;
		}
		/// <summary>
		/// Фильтрация записей в таблице отчета по активности для заданного удаленного счета.
		/// </summary>
		/// <param name="filterValue">Номер удаленного счета, для которого следует отобразить записи.</param>
		private void ApplyFilter(string filterValue)
		{
			// Single quotes are doubled to stay inside the criteria literal: filter AB'1 becomes
			// [field] = 'AB''1', and a null filter yields an empty literal.
			ViewModel.Settings.FilterString = $"[{AccountName.FieldName}] = '{filterValue?.Replace("'", "''")}'";
		}

		private void OnDispose()
		{
			SaveGridColumnsToSettings();
		}

		private void ShowSettings()
		{
			ActivitySettingsView view = (ActivitySettingsView)SettingsView;
			view.Show();
		}

		private void OnSettingsExport()
		{
			SaveGridColumnsToSettings();
		}

		private void OnSettingsImport()
		{
			LoadGridColumnsFromSettings();
		}

		/// <summary>
		/// Columns must be non-null with at least six entries, because indexes 0, 2, 3 and 5 get
		/// fixed sort orders and column 0 becomes the first group before GridHelper.GetGridColumns
		/// runs with the grid.
		/// </summary>
		private void LoadGridColumnsFromSettings()
		{
			if (ViewModel.Settings.GridSettings == null)
			{
				ViewModel.Settings.GridSettings = new GridSettingsModel();
			}

			ViewModel.Settings.GridSettings.Columns[0].SortOrder = SortOrder.Descending;
			ViewModel.Settings.GridSettings.Columns[2].SortOrder = SortOrder.Descending;
			ViewModel.Settings.GridSettings.Columns[3].SortOrder = SortOrder.Descending;
			ViewModel.Settings.GridSettings.Columns[5].SortOrder = SortOrder.Ascending;
			ViewModel.Settings.GridSettings.Columns[0].GroupIndex = 0;

			Grid.ExpandAllGroups();

			GridHelper.GetGridColumns(
				ViewModel.Settings.GridSettings.Columns,
				Grid);
		}

		private void SaveGridColumnsToSettings()
		{
			// Only Columns is null-checked; GridSettings must already exist, which
			// LoadGridColumnsFromSettings ensures when the view loads.
			if (ViewModel.Settings.GridSettings.Columns == null)
			{
				ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();
			}

			GridHelper.SetGridColumns(
				ViewModel.Settings.GridSettings.Columns,
				Grid);
		}

		#region Events

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			LoadGridColumnsFromSettings();

			// Returning here leaves OnLoaded subscribed, so layout loading and best fit are
			// retried on the next Loaded until the view sits in a Window.
			if (!(Window.GetWindow(this) is Window window)) { return; }

			window.HorizontalAlignment = HorizontalAlignment.Stretch;
			window.VerticalAlignment = VerticalAlignment.Stretch;
			window.HorizontalContentAlignment = HorizontalAlignment.Stretch;
			window.VerticalContentAlignment = VerticalAlignment.Stretch;

			Grid.ExpandAllGroups();

			// Unsubscribing makes the settings load and column best-fit happen only once per view
			// instance.
			Loaded -= OnLoaded;

			Table.BestFitColumns();
		}

		#endregion Events

		/// <summary>
		/// Any IsEnabled change, in either direction, runs this teardown; removing the handler
		/// first keeps it from running twice.
		/// </summary>
		private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Unregistering stops Localize calls on this view after teardown.
			LocalizationManager.Instance.Remove(this);

			IsEnabledChanged -= OnIsEnabledChanged;

			#region Unsubscribe ViewModel Events

			UnsubscribeViewModelEvents();

			LayoutPanelSubscription.Dispose();
			((ActivitySettingsView)SettingsView).Dispose();

			#endregion Unsubscribe ViewModel Events
		}
		/// <summary>
		/// [Activity: Operation] Кнопка отображения дополнительных полей на форме ActivityView.
		/// </summary>
		/// <param name="sender">Контролл, вызвавший событие.</param>
		/// <param name="e">Описатель события Click.</param>
		private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
		{
			Grid.View.ShowColumnChooser();
		}

		/// <summary>
		/// [Activity: Operation] Кнопка отображения настроенной формы фильтра.
		/// </summary>
		/// <param name="sender">Контролл, вызвавший событие.</param>
		/// <param name="e">Описатель события Click.</param>
		private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
		{
			Table.ShowFilterEditor(null);
		}

		/// <summary>
		/// [Activity: Operation] Кнопка вывода в Excell файл формы ActivityView.
		/// </summary>
		/// <param name="sender">Контролл, вызвавший событие.</param>
		/// <param name="routedEventArgs">Описатель события Click.</param>
		private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
		{
			SaveFileDialog dialog = new SaveFileDialog
			{
				FileName = string.Format("Activity_{0:dd_MM_yy}", DateTime.Now),
				DefaultExt = ".xls",
				Filter = "ActivityFile file (.xls)|*.xls"
			};

			// DirectoryCatalog throws for a missing folder, so the directory is created first;
			// FullPath then gives the absolute path for the dialog.
			Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
			dialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

			bool? result = dialog.ShowDialog();

			// ShowDialog returns false on cancel, and result may also be null, so only an explicit
			// true proceeds.
			if (result != true)
			{
				return;
			}
			// Export failures such as a locked file are shown as a message box instead of
			// propagating out of the click handler.
			try
			{
				Table.ExportToXls(dialog.FileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

	}

}
