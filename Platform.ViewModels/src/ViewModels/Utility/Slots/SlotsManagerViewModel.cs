using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;

using Platform.Shared.Managers;
using Platform.Shared.Models;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Utility.Slots
{
    /// <summary>
    /// Made by the slots manager view itself; lists the session's slots (SlotsManager), the empty
    /// slot first.
    /// </summary>
    public class SlotsManagerViewModel : ReactiveObject, ISlotsManagerViewModel
    {
        #region Constructors

        public SlotsManagerViewModel()
        {
            Slots = SlotsManager.Slots;
            CloseCommand = ReactiveCommand.Create(() => OnClosing?.Invoke());
        }

        #endregion

        #region Events

        public event Action OnClosing;

        #endregion

        #region Properties

        public ObservableCollection<SlotModel> Slots { get; }

        IEnumerable<SlotModel> ISlotsManagerViewModel.Slots => Slots;

        public ReactiveCommand<Unit, Unit> CloseCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// A colour already in use keeps its slot.
        /// </summary>
        public void AddSlot(SlotModel slot)
        {
            if (Slots.Any(existing => existing.Id == slot.Id))
            {
                return;
            }

            Slots.Add(slot);
        }

        #endregion
    }
}
