namespace Platform.ViewModels.ViewModels.Base
{
    /// <summary>
    /// The grid-panel contract: a widget whose grid settings the view keeps, with its link slot.
    /// </summary>
    public interface IGridViewModel<TSettings> : IWidgetViewModel<TSettings>, ILinkedSlotViewModel
    {
    }
}
