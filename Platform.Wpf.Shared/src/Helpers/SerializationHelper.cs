/*
 * Saves objects to XML files with DataContractSerializer and reads them back, optionally with a
 * list of known types for polymorphic members. Every file it writes, and every existing file
 * probed through FileExists, gets an access rule that allows Write for the world SID. Reading
 * swallows serializer errors and returns null, while file-system errors such as a missing path
 * still throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;
using Platform.Shared.Interfaces;

namespace Platform.Wpf.Shared.Helpers
{
    /// <summary>
    /// Registered for MEF as ISerializationHelper; NonShared gives each importer its own instance,
    /// and the instance holds no state.
    /// </summary>
    [Export(typeof(ISerializationHelper))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SerializationHelper : ISerializationHelper
    {
        private static string WriteToXml(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var sr = new StreamReader(stream))
                {
                    var dcs = new DataContractSerializer(obj.GetType());
                    dcs.WriteObject(stream, obj);

                    // Writing leaves the position at the end of the stream, so it is rewound
                    // first; without this the reader would return an empty string.
                    stream.Position = 0;
                    var xml = sr.ReadToEnd();
                    return xml;
                }
            }
        }

        private static string WriteToXml(object obj, IEnumerable<Type> knownTypes)
        {
            using (var stream = new MemoryStream())
            {
                using (var sr = new StreamReader(stream))
                {
                    // Known types let members declared as a base type or object be written with
                    // their concrete type, and the same list must be passed when reading back.
                    var settings = new DataContractSerializerSettings { KnownTypes = knownTypes };
                    var dcs = new DataContractSerializer(obj.GetType(), settings);
                    dcs.WriteObject(stream, obj);

                    stream.Position = 0;
                    var xml = sr.ReadToEnd();
                    return xml;
                }
            }
        }

        public void Serialize(string path, object settingsModel)
        {
            File.WriteAllText(path, WriteToXml(settingsModel));
            // Runs after the write, so the rule lands on the file just created or overwritten.
            AddWriteRightsToEveryone(path);
        }

        public void Serialize(string path, object settingsModel, IEnumerable<Type> knownTypes)
        {
            File.WriteAllText(path, WriteToXml(settingsModel, knownTypes));
            AddWriteRightsToEveryone(path);
        }

        public object Deserialize(string path, Type toType)
        {
            // FileMode.Open throws if the file does not exist, and that happens outside the try,
            // so callers see the exception.
            using (var fs = new FileStream(path, FileMode.Open))
            using (var reader = XmlDictionaryReader.CreateTextReader(fs, new XmlDictionaryReaderQuotas()))
            {
                var ser = new DataContractSerializer(toType);
                try
                {
                    var obj = ser.ReadObject(reader);
                    return obj;
                }
                catch (Exception)
                {
                    // do nothing. something wrong with string
                }
            }
            return null;
        }

        public object Deserialize(string path, Type toType, IEnumerable<Type> knownTypes)
        {
            using (var fs = new FileStream(path, FileMode.Open))
            using (var reader = XmlDictionaryReader.CreateTextReader(fs, new XmlDictionaryReaderQuotas()))
            {
                var settings = new DataContractSerializerSettings { KnownTypes = knownTypes };
                var ser = new DataContractSerializer(toType, settings);
                try
                {
                    var obj = ser.ReadObject(reader);
                    return obj;
                }
                catch (Exception)
                {
                    // do nothing. something wrong with string
                }
            }
            return null;
        }

        public bool FileExists(string path)
        {
            var exists = File.Exists(path);
            if (exists)
            {
                // Checking existence also changes the file's access rules, not only reports
                // whether it exists.
                AddWriteRightsToEveryone(path);
            }
            return exists;
        }

        public void Delete(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private void AddWriteRightsToEveryone(string filename)
        {
            // WorldSid is the well-known Everyone group. The rule is added alongside the file's
            // existing rules and replaces none of them.
            var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            var rule = new FileSystemAccessRule(sid, FileSystemRights.Write, AccessControlType.Allow);
            var security = new FileInfo(filename).GetAccessControl();
            security.AddAccessRule(rule);
            new FileInfo(filename).SetAccessControl(security);
        }
    }
}
