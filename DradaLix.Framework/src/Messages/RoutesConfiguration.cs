using System.Collections.Generic;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The routes an order may take: the default ones, the smart route and the per-symbol ones.
    /// </summary>
    public sealed class RoutesConfiguration
    {
        #region Properties

        public List<string> DefaultRoutes { get; set; }

        public string SmartRouteName { get; set; }

        public List<StockSupportedRoutes> StocksSupportedRoutes { get; set; }

        #endregion
    }
}
