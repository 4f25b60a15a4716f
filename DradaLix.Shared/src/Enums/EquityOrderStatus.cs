namespace DradaLix.Shared.Enums.Execution
{
    /// <summary>
    /// Order state shown by the equity order status view.
    /// </summary>
    public enum EquityOrderStatus
    {
        Sent,
        Pending,
        Trade,
        Rejected,
        Cancelled,
        CancelSent,
        CancelMandated,
        CancelRejected,
        Replaced,
        ReplaceSent,
        ReplaceMandated,
        ReplaceRejected,
        Transferred,
        DeliverySent,
        DeliveryMandated,
        DeliveryRejected,
        DeliveryAccepted
    }
}
