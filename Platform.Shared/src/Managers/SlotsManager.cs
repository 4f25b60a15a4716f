using System.Collections.ObjectModel;

using Platform.Shared.Models;

namespace Platform.Shared.Managers
{
    /// <summary>
    /// The link slots widgets can share.
    /// </summary>
    public static class SlotsManager
    {
        /// <summary>
        /// The slot of a widget that is linked to no other: id 0, which the views read as "not
        /// linked".
        /// </summary>
        public static SlotModel EmptySlot { get; } = new SlotModel
        {
            Id = 0,
            Text = "Empty",
            ColorName = string.Empty,
            RgbColor = new RgbColor(),
            IsDefault = true
        };

        /// <summary>
        /// The session's slots, EmptySlot first: the Slots Manager adds to them and each widget's
        /// context menu offers them.
        /// </summary>
        public static ObservableCollection<SlotModel> Slots { get; } = new ObservableCollection<SlotModel> { EmptySlot };
    }
}
