using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Crypto.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.Positions
{
    /// <summary>
    /// The crypto positions blotter. Closing a position sends an order of its amount on the
    /// opposite side.
    /// </summary>
    [Export(typeof(CryptoPositionsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoPositionsViewModel : GridViewModelBase<GridViewSettingsModel>
    {
        [ImportingConstructor]
        public CryptoPositionsViewModel(CryptoPositionService positionService, CryptoOrderExecutionService orderExecutionService)
        {
            OrderExecutionService = orderExecutionService;
            OpenDetailsCommand = ReactiveCommand.Create<object>(_ => ClosePosition());

            Positions = BindRecords(positionService.Records.Connect()
                                                   .Transform(position => new CryptoPositionRecordProxy(position))
                                                   .DisposeMany());
        }

        private CryptoOrderExecutionService OrderExecutionService { get; }

        public ReadOnlyObservableCollection<CryptoPositionRecordProxy> Positions { get; }

        [Reactive]
        public CryptoPositionRecordProxy SelectedPosition { get; set; }

        /// <summary>
        /// The grid's double-click (with the clicked row, already the selected one): closes the
        /// selected position.
        /// </summary>
        public ICommand OpenDetailsCommand { get; }

        /// <summary>
        /// Closes the selected position.
        /// </summary>
        public void ClosePosition()
        {
            if (SelectedPosition == null)
            {
                return;
            }

            OrderExecutionService.SendClosePositionMessage(SelectedPosition.OriginalPositionRecord, false);
        }
    }
}
