namespace DradaLix.Platform.Enums
{
    /// <summary>
    /// State of an order, pending order or activity entry as shown in the blotters. The equity,
    /// crypto and futures markets each name their states in their own words, so several members
    /// stand for the same state (Canceled, Cancelled, Cxled).
    /// </summary>
    public enum OrderStatus
    {
        #region New

        New,
        NewOrder,
        PendingNew,
        Received,
        Accepted,
        Queued,
        Processing,
        Sending,
        SendingOrdering,

        #endregion

        #region Working

        Pending,
        Rested,
        Open,
        OpenPartiallyFilled,
        Suspended,

        #endregion

        #region Executions

        PartiallyFilled,
        PartialFilled,
        PartiallyExecuted,
        ExecutedPartially,
        Filled,
        Executed,
        ExecutedFully,

        #endregion

        #region Cancel

        ClientCxlRequest,
        NewCancelOrder,
        CancelRequested,
        CancelSent,
        CancelAccepted,
        PendingCancel,
        OpenCancelPending,
        OpenPartiallyFilledCancelPending,
        Cxling,
        Cancelling,
        Canceling,
        Cxled,
        Canceled,
        Cancelled,
        UserCanceled,
        FailCxled,
        CancelRejected,

        #endregion

        #region Replace

        ClientReplaceRequest,
        Replacing,
        CxlReplace,
        Replacement,
        Replaced,
        FailReplace,
        ReplaceRejected,

        #endregion

        #region Errors

        Rejected,
        Error,
        OrderError,
        SendError,
        Warning,

        #endregion

        #region Notices

        Alert,
        Notification,
        NotificationReceived,
        Position,
        PositionUpdate,
        PositionUpdated

        #endregion
    }
}
