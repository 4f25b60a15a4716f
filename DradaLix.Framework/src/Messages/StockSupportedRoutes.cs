namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The routes one symbol supports.
    /// </summary>
    public sealed class StockSupportedRoutes
    {

    }
}
