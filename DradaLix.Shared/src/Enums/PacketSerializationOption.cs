namespace DradaLix.Shared.Enums
{
    /// <summary>
    /// How packets are serialised on the wire.
    /// </summary>
    public enum PacketSerializationOption
    {
        Json
    }
}
