using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// A commodity position of an account.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class CommodityPosition : BaseEquityPosition
    {

    }
}
