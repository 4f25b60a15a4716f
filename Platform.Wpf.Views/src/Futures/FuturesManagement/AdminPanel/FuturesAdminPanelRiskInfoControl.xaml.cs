/*
 * Code-behind for a risk-info panel that MEF creates once per import, binds to its view model and
 * pairs with a separate routes editor view. The edit button invokes the ShowEditAvailableRoutes
 * delegate, which opens the editor seeded with the account's current available routes. The
 * editor's Apply event then writes the edited list back into that same collection. Both paths do
 * nothing while the view model has no AccountInfo, and Dispose detaches the Apply handler before
 * disposing the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DynamicData;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Futures;
using ReactiveUI;

namespace Platform.Wpf.Views.Futures.FuturesManagement.AdminPanel
{
	/// <summary>
	///   Interaction logic for FuturesAdminPanelRiskInfoControl.xaml
	/// </summary>
	[Export(typeof(IViewFor<IFuturesAdminPanelRiskInfoViewModel>))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class FuturesAdminPanelRiskInfoControl : IViewFor<IFuturesAdminPanelRiskInfoViewModel>
	{
		public IFuturesAdminPanelRiskInfoViewModel ViewModel { get; set; }

		/// <summary>
		/// The injected editor must already carry its view model at construction, because the
		/// constructor subscribes to its OnApply event.
		/// </summary>
		private IViewFor<IEditFuturesRoutesViewModel> EditRoutesView { get; }

		object IViewFor.ViewModel
		{
			get => ViewModel;
			set => ViewModel = (IFuturesAdminPanelRiskInfoViewModel)value;
		}

		/// <summary>
		/// Public and multicast, so callers can add or replace what the edit button triggers; the
		/// constructor adds ShowEditRoutesView.
		/// </summary>
		public Action ShowEditAvailableRoutes { get; set; }

		[ImportingConstructor]
		public FuturesAdminPanelRiskInfoControl(IFuturesAdminPanelRiskInfoViewModel viewModel, IViewFor<IEditFuturesRoutesViewModel> editRoutesView)
		{
			InitializeComponent();

			ViewModel = viewModel;
			DataContext = ViewModel;

			EditRoutesView = editRoutesView;
			EditRoutesView.ViewModel.OnApply += EditRoutesViewOnApply;
			ShowEditAvailableRoutes += ShowEditRoutesView;
		}

		/// <summary>
		/// The cast requires EditRoutesView to be an EditFuturesRoutesListView; any other
		/// implementation makes this throw InvalidCastException.
		/// </summary>
		public void Dispose()
		{
			EditRoutesView.ViewModel.OnApply -= EditRoutesViewOnApply;
			((EditFuturesRoutesListView)EditRoutesView).Dispose();
		}

		private void ShowEditRoutesView()
		{
			if (ViewModel.AccountInfo == null)
			{
				return;
			}

			((EditFuturesRoutesListView)EditRoutesView).Show(ViewModel.AccountInfo.RiskInfo.AvailableRoutes);
		}

		private void EditRoutesViewOnApply(object sender, List<string> newRoutes)
		{
			if (ViewModel.AccountInfo == null)
			{
				return;
			}

			// Clear then AddRange keeps the same collection instance, so its holders see the
			// change: routes [A, B] with newRoutes [C] end as [C].
			ViewModel.AccountInfo.RiskInfo.AvailableRoutes.Clear();
			ViewModel.AccountInfo.RiskInfo.AvailableRoutes.AddRange(newRoutes);
		}

		private void OnEditRoutesButtonClick(object sender, RoutedEventArgs e) => ShowEditAvailableRoutes?.Invoke();

		private void OnAccountInfoButtonClick(object sender, RoutedEventArgs e)
		{
			AccountInfoExpander.IsExpanded = !AccountInfoExpander.IsExpanded;
		}

		private void OnRiskInfoButtonClick(object sender, RoutedEventArgs e)
		{
			RiskInfoExpander.IsExpanded = !RiskInfoExpander.IsExpanded;
		}
	}
}
