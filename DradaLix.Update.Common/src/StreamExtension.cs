/*
 * Reads a stream as UTF-8 text or saves it to a file, creating the target folder when needed.
 */
using System;
using System.IO;
using System.Text;

namespace DradaLix.Update.Common
{
    public static class StreamExtension
    {
        public static string ConvertToString(this Stream stream)
        {
            // Disposing the reader also closes the stream, so the stream can't be reused after
            // this.
            using (var streamReader = new StreamReader(stream, Encoding.UTF8))
            {
                return streamReader.ReadToEnd();
            }
        }

        public static void WriteToFile(this Stream stream, string itemPath)
        {
            var destinationDirectory = Path.GetDirectoryName(itemPath);

            // A bare file name such as a.txt has no directory part and is rejected here.
            if (string.IsNullOrWhiteSpace(destinationDirectory))
            {
                throw new ArgumentException("Item destination directory in undefined.");
            }

            if (!Directory.Exists(destinationDirectory))
            {
                Directory.CreateDirectory(destinationDirectory);
            }

            // FileMode.Create truncates an existing file; the copy starts at the stream's current
            // position.
            using (FileStream fileStream = File.Open(itemPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }
    }
}
