/*
 * Quote steps precede order steps; values are numbered by position from zero, so QuoteSent is an
 * unset field's default.
 */
namespace DradaLix.Shared
{
    /// <summary>
    /// State of a locate request.
    /// </summary>
    public enum LocateStatus
    {
        QuoteSent,
        QuoteReceived,
        QuoteAccepted,
        QuoteRejected,
        OfferReceived,
        OrderSent,
        OrderAccepted,
        OrderExecuted,
        OrderFilled,
        OrderRejected,
        OrderErrorCancelled
    }
}
