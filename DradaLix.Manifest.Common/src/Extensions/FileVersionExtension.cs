/*
 * Turns a FileVersionInfo's file version string into a dotted form. Spaces and the word beta are
 * removed without regard to case, then commas, asterisks, pipes and both kinds of slash become
 * dots.
 */
namespace DradaLix.Manifest.Common.Extensions
{
    using System.Diagnostics;
    using System.Text.RegularExpressions;

    /// <summary>
    /// File version extention methods.
    /// </summary>
    public static class FileVersionExtension
    {
        /// <summary>
        /// Gets the file version corresponding to a specified file version.
        /// </summary>
        /// <param name="fileVersionInfo">Target FileVersionInfo.</param>
        public static string GetVersion(this FileVersionInfo fileVersionInfo)
        {
            // This fallback is returned when there is no version info or it has no FileVersion.
            var version = "0.0.0.0";

            // Check the target file version
            if (fileVersionInfo?.FileVersion == null)
            {
                return version;
            }

            // Trim ' ' and 'beta'
            version = EmptyStringReplace.Replace(fileVersionInfo.FileVersion, string.Empty);

            // Change ',' '*' '|' '\' '/' to '.'
            version = DotReplace.Replace(version, ".");

            return version;
        }

        #region Fields

        /// <summary>
        /// In the C# literal, "\\\\" is two backslashes, which the regex reads as one literal
        /// backslash inside the character class.
        /// </summary>
        private static Regex DotReplace { get; } = new Regex("[,*|\\\\/]", RegexOptions.Compiled);

        private const string RegexBackslashSymbol = @"\\";

        private static Regex EmptyStringReplace { get; } = new Regex("(beta| )", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #endregion
    }
}
