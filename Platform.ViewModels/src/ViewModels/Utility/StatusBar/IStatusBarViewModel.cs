using DradaLix.Shared;

namespace Platform.ViewModels.ViewModels.Utility.StatusBar
{
    /// <summary>
    /// The shell's status bar: the state of the connection to the trading server. The clock beside
    /// it is the view's own (TimeManager.ServerTime).
    /// </summary>
    public interface IStatusBarViewModel : System.IDisposable
    {
        ServerState ConnectionState { get; }
    }
}
