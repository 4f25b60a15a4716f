/*
 * Binds the equity positions, each wrapped in a proxy, to a grid and closes the selected one
 * through the order execution service. DisposeMany disposes a proxy once its record leaves the
 * position cache.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Equity.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.Positions
{
    /// <summary>
    /// The equity positions blotter. Closing a position sends a market order of its shares on the
    /// opposite side.
    /// </summary>
    [Export(typeof(EquityPositionsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityPositionsViewModel : GridViewModelBase<GridViewSettingsModel>
    {
        [ImportingConstructor]
        public EquityPositionsViewModel(EquityPositionService positionService, EquityOrderExecutionService orderExecutionService)
        {
            OrderExecutionService = orderExecutionService;

            Positions = BindRecords(positionService.Records.Connect()
                                                   .Transform(position => new PositionRecordProxy(position))
                                                   .DisposeMany());
        }

        private EquityOrderExecutionService OrderExecutionService { get; }

        public ReadOnlyObservableCollection<PositionRecordProxy> Positions { get; }

        [Reactive]
        public PositionRecordProxy SelectedPosition { get; set; }

        /// <summary>
        /// Closes the selected position.
        /// </summary>
        public void ClosePosition()
        {
            if (SelectedPosition == null)
            {
                return;
            }

            // The record wrapped by the proxy is passed, and the second argument is always false
            // here. With no selection the method returns before this call.
            OrderExecutionService.SendClosePositionMessage(SelectedPosition.PositionRecord, false);
        }
    }
}
