namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// One numeric limit of the user.
    /// </summary>
    public sealed class DataLimitation
    {
        #region Properties

        public string LimitationName { get; set; }

        public uint LimitationValue { get; set; }

        #endregion
    }
}
