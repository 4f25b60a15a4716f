using System.Runtime.Serialization;

namespace Platform.Shared.Models
{
    /// <summary>
    /// A route (destination) and whether a hotkey cycles through it.
    /// </summary>
    [DataContract]
    public class RouteToIterate
    {
        [DataMember]
        public string Route { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }
    }
}
