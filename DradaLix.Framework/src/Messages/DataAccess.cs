namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Whether the user may use one kind of data.
    /// </summary>
    public sealed class DataAccess
    {
        #region Properties

        public string AccessName { get; set; }

        public bool Enabled { get; set; }

        #endregion
    }
}
