namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// One position of a position insert request.
    /// </summary>
    public sealed class PositionDataForInsert
    {

    }
}
