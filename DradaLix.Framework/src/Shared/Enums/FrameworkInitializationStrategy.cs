namespace DradaLix.Framework.Shared.Enums
{
    /// <summary>
    /// How the session is initialised; passed through by the platform.
    /// </summary>
    public enum FrameworkInitializationStrategy
    {
    }
}
