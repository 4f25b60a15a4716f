namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// How many windows of one kind the user may open; 0 means none.
    /// </summary>
    public sealed class WindowAccess
    {
        #region Properties

        public string Name { get; set; }

        public byte Access { get; set; }

        #endregion
    }
}
