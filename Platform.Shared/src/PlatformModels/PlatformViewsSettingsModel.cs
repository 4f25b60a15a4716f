using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Platform.Models
{
    /// <summary>
    /// The widgets of a layout: the instance ids in use and, while a layout is saved or loaded,
    /// each widget's settings by its id.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class PlatformViewsSettingsModel
    {
        #region Constructors

        public PlatformViewsSettingsModel()
        {
            UsedIds = new List<int>();
            ViewsSettings = new Dictionary<int, object>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The ids of the open widgets; an id is freed when its widget closes.
        /// </summary>
        [DataMember]
        public List<int> UsedIds { get; set; }

        /// <summary>
        /// Each widget's settings by widget id. The view models write them before a layout is
        /// saved and read them when a loaded layout creates their widgets.
        /// </summary>
        [DataMember]
        public Dictionary<int, object> ViewsSettings { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Drops the widgets' settings once a layout has been saved or applied; the ids stay, as
        /// their widgets stay open.
        /// </summary>
        public void ClearViewsSettings()
        {
            ViewsSettings.Clear();
        }

        /// <summary>
        /// The widget settings a layout file can hold: the settings classes of Platform.Shared.
        /// </summary>
        private static IEnumerable<Type> GetKnownTypes()
        {
            return typeof(PlatformViewsSettingsModel).Assembly
                                                     .GetTypes()
                                                     .Where(type => type.IsClass &&
                                                                    !type.IsAbstract &&
                                                                    type.Namespace != null &&
                                                                    type.Namespace.StartsWith("Platform.Shared.Settings", StringComparison.Ordinal) &&
                                                                    type.IsDefined(typeof(DataContractAttribute), false));
        }

        #endregion
    }
}
