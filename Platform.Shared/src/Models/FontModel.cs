using System.Runtime.Serialization;

namespace Platform.Shared.Models
{
    /// <summary>
    /// The font setting an order-entry strip or a data panel is given. The views only pass it on,
    /// so it carries no members yet.
    /// </summary>
    [DataContract]
    public class FontModel
    {
    }
}
