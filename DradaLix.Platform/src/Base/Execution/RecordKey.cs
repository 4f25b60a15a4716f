namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// The key of the rows kept per account and symbol.
    /// </summary>
    internal static class RecordKey
    {
        internal static string Of(string accountName, string symbol)
        {
            return $"{accountName}|{symbol}";
        }
    }
}
