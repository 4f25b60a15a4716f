/*
 * Writes a settings object to a file path and reads it back as toType. The knownTypes overloads
 * name extra types that may appear in the graph, and Deserialize returns object for the caller to
 * cast.
 */
using System;
using System.Collections.Generic;

namespace Platform.Shared.Interfaces
{
    /// <summary>
    /// Saves and loads settings files.
    /// </summary>
    public interface ISerializationHelper
    {
        void Serialize(string path, object settingsModel);

        void Serialize(string path, object settingsModel, IEnumerable<Type> knownTypes);

        object Deserialize(string path, Type toType);

        object Deserialize(string path, Type toType, IEnumerable<Type> knownTypes);

        bool FileExists(string path);

        void Delete(string path);
    }
}
