/*
 * Computes a file's MD5 digest as a 32-character lowercase hex string, reading the whole file into
 * memory first.
 */
namespace DradaLix.Manifest.Common.Extensions
{
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Extension methods for calculating file check sums.
    /// </summary>
    public static class FileCheckSumExtension
    {
        /// <summary>
        /// Calculates MD5 check sum.
        /// </summary>
        public static string CalculateMD5Hash(this string filePath)
        {
            using (var md5 = new MD5CryptoServiceProvider())
            {
                var hash = md5.ComputeHash(File.ReadAllBytes(filePath));
                var sb = new StringBuilder();
                foreach (var b in hash)
                {
                    // The "x2" format writes each of the 16 hash bytes as two lowercase hex
                    // digits, so 0x0A becomes "0a" and leading zeros are kept.
                    sb.Append(b.ToString("x2"));
                }

                return sb.ToString();
            }
        }
    }
}
