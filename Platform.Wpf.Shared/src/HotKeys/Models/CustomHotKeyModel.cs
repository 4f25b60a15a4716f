using System;
using System.Runtime.Serialization;
using Platform.Shared.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.Wpf.Shared.HotKeys.Models
{
    /// <summary>
    /// A user-defined trading hotkey: its name, description, gesture and the order it sends.
    /// </summary>
    [DataContract]
    public class CustomHotKeyModel : ReactiveObject, ICloneable
    {
        #region Properties

        [DataMember]
        [Reactive]
        public string Name { get; set; }

        [DataMember]
        [Reactive]
        public string Description { get; set; }

        [DataMember]
        [Reactive]
        public string Gesture { get; set; }

        [DataMember]
        [Reactive]
        public TradingHotKeyParameters HotKeyParameters { get; set; }

        #endregion

        #region ICloneable

        /// <summary>
        /// The copy gets its own parameters, so editing it leaves this hotkey as it is.
        /// </summary>
        public object Clone()
        {
            return new CustomHotKeyModel
            {
                Name = Name,
                Description = Description,
                Gesture = Gesture,
                HotKeyParameters = (TradingHotKeyParameters)HotKeyParameters?.Clone()
            };
        }

        #endregion
    }
}
