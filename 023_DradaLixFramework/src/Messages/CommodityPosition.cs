namespace DradaLix.Framework.Messages
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

    /// <summary>
    /// A commodity position of an account.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class CommodityPosition : BaseEquityPosition
    {

    }
}
