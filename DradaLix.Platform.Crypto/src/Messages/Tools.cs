using System.Runtime.CompilerServices;
using DradaLix.Platform.Crypto.Enums;
using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Crypto.Messages
{
}
