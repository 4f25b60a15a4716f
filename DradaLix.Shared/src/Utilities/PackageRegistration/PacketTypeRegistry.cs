using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Reflection;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Utilities.PackageRegistration
{
    /// <summary>
    /// The packet classes known to a codec, by the type name written on the wire. A packet class
    /// is a BaseMessage marked [DradaLixPacket] and exported with [Export].
    /// </summary>
    public sealed class PacketTypeRegistry
    {
        #region Fields

        private readonly Dictionary<string, Type> _typesByName = new Dictionary<string, Type>(StringComparer.Ordinal);

        #endregion

        #region Constructors

        /// <summary>
        /// Collects the packet classes of the given assemblies.
        /// </summary>
        public PacketTypeRegistry(IEnumerable<Assembly> assemblies)
        {
            foreach (var assembly in assemblies.Distinct())
            {
                foreach (var type in assembly.GetTypes().Where(IsPacketType))
                {
                    _typesByName[GetPacketTypeName(type)] = type;
                }
            }
        }

        #endregion

        #region Properties

        public IEnumerable<Type> PacketTypes => _typesByName.Values;

        #endregion

        #region Methods

        /// <summary>
        /// The name written on the wire for a message of this runtime type.
        /// </summary>
        public static string GetPacketTypeName(Type type)
        {
            return type.FullName;
        }

        public static bool IsPacketType(Type type)
        {
            return type.IsClass
                   && !type.IsAbstract
                   && typeof(BaseMessage).IsAssignableFrom(type)
                   && type.GetCustomAttribute<DradaLixPacketAttribute>(false) != null
                   && type.GetCustomAttributes<ExportAttribute>(false).Any();
        }

        public bool IsRegistered(Type type)
        {
            return _typesByName.TryGetValue(GetPacketTypeName(type), out var registered) && registered == type;
        }

        public bool TryGetType(string packetTypeName, out Type type)
        {
            return _typesByName.TryGetValue(packetTypeName, out type);
        }

        #endregion
    }
}
