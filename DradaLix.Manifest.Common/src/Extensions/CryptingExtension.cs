/*
 * Encrypts and decrypts strings with DES, as extension methods on string. Encrypt turns the text
 * into UTF-16 bytes, encrypts them in one final-block call and returns Base64. Decrypt undoes
 * these steps in reverse order, so a value round-trips only when both calls get the same key and
 * IV.
 */
namespace DradaLix.Manifest.Common.Extensions
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public static class CryptingExtension
    {
        /// <summary>
        /// Encrypt text with provided key and vector.
        /// </summary>
        /// <param name="inputText">Text to encrypt.</param>
        /// <param name="rgbKey">Key used for data encryption.</param>
        /// <param name="rgbIV">Vector used for data encryption.</param>
        /// <returns>Encrypted text.</returns>
        public static string Encrypt(this string inputText, byte[] rgbKey, byte[] rgbIV)
        {
            using (var desCrypto = DES.Create())
            {
                // The key and IV go straight to the provider, so their lengths must be valid DES
                // sizes or CreateEncryptor throws.
                var encryptor = desCrypto.CreateEncryptor(rgbKey, rgbIV);

                // Encoding.Unicode gives two bytes per character, so "ab" becomes 4 bytes, which
                // the default padding fills out to one 8-byte block, encrypted and then shown as
                // 12 Base64 characters.
                var inputBytes = Encoding.Unicode.GetBytes(inputText);
                var encryptedBytes = encryptor.TransformFinalBlock(inputBytes, 0, inputBytes.Length);
                return Convert.ToBase64String(encryptedBytes);
            }
        }

        /// <summary>
        /// Decrypt text with provided key and vector.
        /// </summary>
        /// <param name="inputText">Already encrypted text.</param>
        /// <param name="rgbKey">Key used for data encryption.</param>
        /// <param name="rgbIV">Vector used for data encryption.</param>
        /// <returns>Decrypted text.</returns>
        public static string Decrypt(this string inputText, byte[] rgbKey, byte[] rgbIV)
        {
            using (var desCrypto = DES.Create())
            {
                var decryptor = desCrypto.CreateDecryptor(rgbKey, rgbIV);

                // Input that is not valid Base64 makes this throw FormatException before any
                // decryption is tried.
                var inputBytes = Convert.FromBase64String(inputText);
                var decryptedBytes = decryptor.TransformFinalBlock(inputBytes, 0, inputBytes.Length);
                return Encoding.Unicode.GetString(decryptedBytes);
            }
        }
    }
}
