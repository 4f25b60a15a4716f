using System;

namespace DradaLix.Platform.Adapters.Historical
{
    /// <summary>
    /// One market's historical request seen through the fields every market's request has.
    /// </summary>
    public interface IHistoricalDataRequestAdapter<out TRequest>
    {
        TRequest Target { get; }

        long RequestId { get; }

        DateTime BeginDateTime { get; set; }

        DateTime EndDateTime { get; set; }
    }
}
