using Newtonsoft.Json;

namespace DradaLix.Framework.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// A deep copy through JSON, so the copy shares no object with the source.
        /// </summary>
        public static T Copy<T>(this object source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }
    }
}
