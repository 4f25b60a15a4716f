namespace DradaLix.Shared
{
    /// <summary>
    /// Manager rights of a user.
    /// </summary>
    public enum ManagerType
    {
        None,
        PowerUser
    }
}
