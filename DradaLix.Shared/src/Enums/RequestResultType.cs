namespace DradaLix.Shared
{
    /// <summary>
    /// Outcome of a request answered with a RequestResult.
    /// </summary>
    public enum RequestResultType
    {
        Success,
        Failed
    }
}
