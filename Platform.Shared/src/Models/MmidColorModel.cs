using System.Runtime.Serialization;

namespace Platform.Shared.Models
{
    /// <summary>
    /// One entry of the Level2 market-maker (MMID) colour list. The settings view only removes
    /// entries, so it carries no members yet.
    /// </summary>
    [DataContract]
    public class MmidColorModel
    {
    }
}
