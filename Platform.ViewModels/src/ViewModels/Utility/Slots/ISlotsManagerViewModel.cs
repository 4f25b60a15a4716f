using System;
using System.Collections.Generic;

using Platform.Shared.Models;

namespace Platform.ViewModels.ViewModels.Utility.Slots
{
    /// <summary>
    /// The link slots: the empty slot and one slot per colour the user picked.
    /// </summary>
    public interface ISlotsManagerViewModel
    {
        /// <summary>
        /// Asks the view to close the manager.
        /// </summary>
        event Action OnClosing;

        IEnumerable<SlotModel> Slots { get; }

        void AddSlot(SlotModel slot);
    }
}
