namespace DradaLix.Shared
{
    /// <summary>
    /// Admin rights of a user.
    /// </summary>
    public enum AdminType
    {
        None,
        NotAdmin,
        ReadOnly,
        BSTrader
    }
}
