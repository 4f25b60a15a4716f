namespace DradaLix.Shared
{
    /// <summary>
    /// Contract type of an account (spot or futures).
    /// </summary>
    public enum ContractType
    {
    }
}
