namespace Platform.ViewModels.ViewModels.Base
{
    /// <summary>
    /// A widget that can be put on a link slot: it follows the symbols sent on LinkedSlotId (0 =
    /// not linked), and the shell offers the slots in its context menu.
    /// </summary>
    public interface ILinkedSlotViewModel
    {
        int LinkedSlotId { get; set; }
    }
}
