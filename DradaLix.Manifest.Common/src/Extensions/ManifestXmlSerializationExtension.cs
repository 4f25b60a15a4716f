/*
 * Converts a ManifestInfo to indented XML text and back with DataContractSerializer.
 * SerializeToXml writes the contract XML to a memory stream, reads it back as a string and
 * reformats it through ConvertToUserFriendlyXml. DeserializeFromXml writes the string into a
 * stream and reads a ManifestInfo from it. Because the formatting step returns an empty string
 * when the XML fails to parse, SerializeToXml then returns an empty string too.
 */
namespace DradaLix.Manifest.Common.Extensions
{
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml;

    /// <summary>
    /// Serialize and deserialize manifest to a manifest file.
    /// </summary>
    public static class ManifestXmlSerializationExtension
    {
        /// <summary>
        /// Serialize manifest to xml.
        /// </summary>
        /// <returns>Serialized manifest.</returns>
        public static string SerializeToXml(this ManifestInfo manifest)
        {
            var memoryStream = new MemoryStream();

            // The serializer uses the runtime type, so a derived instance is written with its own
            // contract, while DeserializeFromXml always reads ManifestInfo.
            var serializer = new DataContractSerializer(manifest.GetType());
            serializer.WriteObject(memoryStream, manifest);
            // The stream must be rewound after writing; otherwise ReadToEnd starts at the end and
            // returns nothing.
            memoryStream.Seek(0, SeekOrigin.Begin);

            return new StreamReader(memoryStream).ReadToEnd().ConvertToUserFriendlyXml();
        }

        /// <summary>
        /// Deserialize manifest from manifest xml.
        /// </summary>
        /// <param name="serializedManifest">Manifest serialized to XML.</param>
        /// <returns>Manifest object.</returns>
        public static ManifestInfo DeserializeFromXml(this string serializedManifest)
        {
            var memoryStream = new MemoryStream();
            // StreamWriter defaults to UTF-8 without a byte-order mark, and the text reader below
            // decodes the stream as such.
            var manifestWriter = new StreamWriter(memoryStream);
            manifestWriter.Write(serializedManifest);
            manifestWriter.Flush();
            // The stream is rewound so that the reader starts at the first byte that was written.
            memoryStream.Position = 0;

            // Default quotas limit things such as nesting depth and string length in the incoming
            // XML.
            using (var reader = XmlDictionaryReader.CreateTextReader(memoryStream, new XmlDictionaryReaderQuotas()))
            {
                var serializer = new DataContractSerializer(typeof(ManifestInfo));
                return (ManifestInfo)serializer.ReadObject(reader);
            }
        }

        /// <summary>
        /// Converts xml to a string.
        /// </summary>
        /// <param name="nonFormatedXml">Xml not conatining any \n symbols.</param>
        /// <returns>Xml as a string.</returns>
        private static string ConvertToUserFriendlyXml(this string nonFormatedXml)
        {
            var formatedXml = string.Empty;

            var memoryStream = new MemoryStream();

            // A null resolver stops the document from resolving external resources while it loads.
            var xmlDocumentMemory = new XmlDocument { XmlResolver = null };
            // Indented formatting puts each element on its own line, written as UTF-16 bytes that
            // the StreamReader below reads back.
            var xmlWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.Unicode)
            {
                Formatting = Formatting.Indented
            };

            try
            {
                xmlDocumentMemory.LoadXml(nonFormatedXml);
                xmlDocumentMemory.WriteContentTo(xmlWriter);
                xmlWriter.Flush();
                memoryStream.Flush();

                // Have to rewind the MemoryStream in order to read its contents.
                memoryStream.Position = 0;

                formatedXml = new StreamReader(memoryStream).ReadToEnd();
            }

            catch (XmlException)
            {
            }

            memoryStream.Close();
            xmlWriter.Close();

            // The result stays empty when LoadXml throws XmlException, so malformed input gives an
            // empty string instead of an exception.
            return formatedXml;
        }
    }
}
