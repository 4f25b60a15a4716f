/*
 * Hosts the equity admin panel, made up of a grid and the embedded risk-info control, which it
 * places in RiskInfoContainer and registers with the view model as a component. It listens on the
 * message bus for the LayoutPanel that contains this view, sets that panel's caption to the
 * localized title, and sets it again on each language change. The view model's import and export
 * events move the grid's column layout and total summary items between the grid and
 * ViewModel.Settings. An IsEnabled change tears all of this down once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Models.AccountInformation;
using DradaLix.Platform.Equity.Models.AccountInformation;
using ReactiveUI;
using Platform.Localization;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Equity;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using DevExpress.Xpf.Docking;
using Platform.Shared.Interfaces;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Settings;

namespace Platform.Wpf.Views.Equity.Management.AdminPanel
{
	[Export(typeof(IViewFor<IAdminPanelViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class AdminPanelView : IViewFor<IAdminPanelViewModel>, ILocalizable
	{
		private IDisposable Subscriptions { get; }
		private IViewFor<IAdminPanelRiskInfoViewModel> RiskInfoView { get; }
		private LayoutPanel LayoutPanel { get; set; }

		public IAdminPanelViewModel ViewModel
		{
			get; set;
		}

		object IViewFor.ViewModel
		{
			get { return ViewModel; }
			set { ViewModel = (IAdminPanelViewModel)value; }
		}

		public static CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

		[ImportingConstructor]
		public AdminPanelView(IAdminPanelViewModel viewModel, IViewFor<IAdminPanelRiskInfoViewModel> riskInfoView)
		{
			InitializeComponent();
			LocalizationManager.Instance.Register(this);
			RiskInfoView = riskInfoView;
			ViewModel = viewModel;
			DataContext = ViewModel;
			// The risk-info view model is passed as an IComponent; if it does not implement that
			// interface, the as-cast passes null.
			ViewModel.AddComponent(riskInfoView.ViewModel as IComponent);
			IsEnabledChanged += OnIsEnabledChanged;
			SubscribeViewModelEvents();
			RiskInfoContainer.Content = riskInfoView;

			// Every LayoutPanel published on the bus arrives here. Only the panel whose Content is
			// this view is kept, so messages about other panels are ignored.
			var panelDisposable = MessageBus.Current.Listen<LayoutPanel>()
				.Subscribe(panel  =>
				{
					if (panel == null)
					{
						return;
					}

					if (!Equals(panel.Content, this))
					{
						return;
					}
					
					LayoutPanel = panel;
					UpdateTitle();
				});
			
			// Held so that OnIsEnabledChanged can dispose the bus subscription.
			Subscriptions = new CompositeDisposable(panelDisposable);
		}

		private void UpdateTitle()
		{
			// Returns early until the bus has delivered this view's panel. The null fallback below
			// gives the caption an empty string rather than null.
			if (LayoutPanel == null)
			{
				return;
			}

			LayoutPanel.Caption = Localization.Properties.Resources.AdminPanel ?? "";
		}

		public void Localize()
		{
			UpdateTitle();
		}

		private void SubscribeViewModelEvents()
		{
			ViewModel.OnSettingsImport += OnSettingsImport;
			ViewModel.OnSettingsExport += OnSettingsExport;
		}

		private void UnsubscribeViewModelEvents()
		{
			ViewModel.OnSettingsImport -= OnSettingsImport;
			ViewModel.OnSettingsExport -= OnSettingsExport;
		}

		/// <summary>
		/// Runs on the first IsEnabled change in either direction and then unhooks itself, so the
		/// teardown happens once: localization, the bus subscription, the view-model events and the
		/// risk-info control with its editors are all released. The cast requires the injected
		/// risk-info view to be an AdminPanelRiskInfoControl.
		/// </summary>
		private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			LocalizationManager.Instance.Remove(this);
			Subscriptions?.Dispose();
			IsEnabledChanged -= OnIsEnabledChanged;
			UnsubscribeViewModelEvents();
			((AdminPanelRiskInfoControl)RiskInfoView).Dispose();
		}

		private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
		{
			Grid.View.ShowColumnChooser();
		}

		private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
		{
			Grid.View.ShowFilterEditor(null);
		}

		private void OnSettingsExport()
		{
			// Export writes the grid's current columns first and then its total summary items into
			// ViewModel.Settings.
			SaveGridColumnsToSettings();
			ViewModel.Settings.GridSummaryItems = SummaryExtension.GetSummaryItems(Grid.TotalSummary);
		}

		private void OnSettingsImport()
		{
			LoadGridColumnsFromSettings();
			SummaryExtension.UpdateGridSummary(Grid.TotalSummary, ViewModel.Settings.GridSummaryItems);
		}

		private void LoadGridColumnsFromSettings()
		{
			// Creates an empty settings model when none exists, before the grid columns are read
			// from it.
			if (ViewModel.Settings.GridSettings == null)
			{
				ViewModel.Settings.GridSettings = new Platform.Shared.Models.Grid.GridSettingsModel();
			}

			GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
		}

		/// <summary>
		/// GridSettings and its Columns list are created here when absent, so an export before any
		/// import still has an object to write columns into.
		/// </summary>
		private void SaveGridColumnsToSettings()
		{
			if (ViewModel.Settings.GridSettings == null)
			{
				ViewModel.Settings.GridSettings = new Platform.Shared.Models.Grid.GridSettingsModel();
			}

			if (ViewModel.Settings.GridSettings.Columns == null)
			{
				ViewModel.Settings.GridSettings.Columns = new List<Platform.Shared.Models.Grid.GridColumnSettingsModel>();
			}

			GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
		}
	}
}
