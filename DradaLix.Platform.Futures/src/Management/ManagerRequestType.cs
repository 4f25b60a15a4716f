namespace DradaLix.Platform.Futures.Management
{
    /// <summary>
    /// What a manager request asks the management server for (ManagerRequest.InfoType). All users
    /// are 1 in every market, as in the equity requests; the futures account names and links have
    /// bytes of their own.
    /// </summary>
    public static class ManagerRequestType
    {
        public const byte AllUserInfo = 1;
        public const byte FuturesAccounts = 6;
        public const byte FuturesLinks = 7;
    }
}
