namespace DradaLix.Platform.Crypto.Management
{
    /// <summary>
    /// Manager request kinds (ManagerRequest.InfoType) of the crypto account management: all
    /// users is common to every market, account names and links are the crypto ones.
    /// </summary>
    public static class CryptoManagerRequestType
    {
        public const byte AllUserInfo = 1;
        public const byte AllAccountNames = 4;
        public const byte AllAccountLinks = 5;
    }
}
