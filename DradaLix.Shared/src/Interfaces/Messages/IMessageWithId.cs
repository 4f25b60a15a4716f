namespace DradaLix.Interfaces.Messages
{
    /// <summary>
    /// A message that carries the id of the request it belongs to.
    /// </summary>
    public interface IMessageWithId
    {
        int RequestId { get; set; }
    }
}
