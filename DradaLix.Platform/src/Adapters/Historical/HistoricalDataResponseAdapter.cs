using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Adapters.Historical
{
    /// <summary>
    /// Every market's historical response carries the RequestId of its request, so one adapter
    /// serves them all.
    /// </summary>
    public class HistoricalDataResponseAdapter<TResponse> : IHistoricalDataResponseAdapter<TResponse>
        where TResponse : MessageWithId
    {
        #region Constructors

        public HistoricalDataResponseAdapter(TResponse response)
        {
            Target = response;
        }

        #endregion

        #region Properties

        public long RequestId => Target.RequestId;

        public TResponse Target { get; }

        #endregion
    }
}
