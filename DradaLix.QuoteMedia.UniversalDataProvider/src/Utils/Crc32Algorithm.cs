using System.IO.Hashing;
using System.Text;

namespace DradaLix.Shared.Utils
{
    /// <summary>
    /// CRC-32 of a text, used by the level 2 group keys. The shared library (DradaLix.Shared) has no
    /// such helper, and this provider is its only user, so it is kept here.
    /// </summary>
    internal static class Crc32Algorithm
    {
        #region Methods

        /// <summary>
        /// The CRC-32 (IEEE) of the text's UTF-8 bytes.
        /// </summary>
        public static uint Compute(string text)
        {
            return Crc32.HashToUInt32(Encoding.UTF8.GetBytes(text));
        }

        #endregion
    }
}
