namespace Platform.Shared.Interfaces
{
    /// <summary>
    /// A view model part that other parts can be attached to, such as a widget and its settings
    /// dialog.
    /// </summary>
    public interface IComponent
    {
        void AddComponent(IComponent component);
    }
}
