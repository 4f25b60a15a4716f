namespace DradaLix.Shared
{
    /// <summary>
    /// Kind of device the session runs on.
    /// </summary>
    public enum DeviceType
    {
    }
}
