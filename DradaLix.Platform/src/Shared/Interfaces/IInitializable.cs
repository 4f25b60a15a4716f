namespace DradaLix.Platform.Shared.Interfaces
{
    /// <summary>
    /// A part that is made first and set up afterwards, once its owner has given it what it needs.
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }
}
