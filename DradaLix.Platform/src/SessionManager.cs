/*
 * Holds one lazily created framework session per composition container: Initialize builds it once
 * with a WebSocket-over-SSL connection and JSON packet serialization, and the Session property
 * hands it out only after that has happened.
 */
using System;
using System.ComponentModel.Composition;
using DradaLix.Framework;
using DradaLix.Framework.Crypto;
using DradaLix.Framework.Equity;
using DradaLix.Framework.Shared.Enums;
using DradaLix.Shared;
using DradaLix.Shared.Enums;

namespace DradaLix.Platform
{
    [Export(typeof(SessionManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SessionManager
    {
        private bool _isInitialized;

        private DradaLixSession _session;

        public void Initialize(
            DeviceType deviceType,
            FrameworkInitializationStrategy initStrategy,
            bool isFramework = true)
        {
            // Later calls return here and ignore their arguments, so the device type, strategy and
            // framework flag of the first call stay in effect.
            if (_isInitialized)
            {
                return;
            }

            _session = new DradaLixSession(deviceType,
                ConnectionProtocol.WebSocketSsl, PacketSerializationOption.Json);

            _session.Initialize(initStrategy, null, isFramework);

            _isInitialized = true;
        }

        public DradaLixSession Session
        {
            get
            {
                // Any read before Initialize has completed throws here, including reads made from
                // other services' constructors.
                if (!_isInitialized)
                {
                    throw new InvalidOperationException("Session wasn't initialized");
                }

                return _session;
            }
        }
    }
}
