namespace DradaLix.Platform.Models
{
    /// <summary>
    /// Outcome of a sign-in: success, or the server's message and the reason it gave.
    /// </summary>
    public class AuthenticationResult
    {
        #region Constructors

        public AuthenticationResult(bool isSuccess, string message)
        {
            IsSuccess = isSuccess;
            Message = message;
        }

        public AuthenticationResult(bool isSuccess, string message, string failedReason)
            : this(isSuccess, message)
        {
            FailedReason = failedReason;
        }

        #endregion

        #region Properties

        public bool IsSuccess { get; }

        public string Message { get; }

        public string FailedReason { get; }

        #endregion
    }
}
