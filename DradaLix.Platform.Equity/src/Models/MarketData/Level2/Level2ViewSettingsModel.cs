/*
 * Stores the display options of a level-2 view as reactive, serializable flags and copies them on
 * request.
 */
using System;
using System.Runtime.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Equity.Models.MarketData.Level2
{
    /// <summary>
    /// Contract and member names are given explicitly, so stored settings keep matching if the
    /// class or its properties are renamed.
    /// </summary>
    [DataContract(Name = "Level2ViewSettingsModel", Namespace = "Shared.Common.Models")]
    public class Level2ViewSettingsModel : ReactiveObject, ICloneable
    {
        [Reactive, DataMember(Name = "ShowDividedby100")]
        public bool ShowDividedby100 { get; set; }
        [Reactive, DataMember(Name = "ShowMoreDecimals")]
        public bool ShowMoreDecimals { get; set; }
        [Reactive, DataMember(Name = "ShowPendings")]
        public bool ShowPendings { get; set; }
        [Reactive, DataMember(Name = "SelectSharesOnClick")]
        public bool SelectSharesOnClick { get; set; }
        [Reactive, DataMember(Name = "SelectDestinationOnClick")]
        public bool SelectDestinationOnClick { get; set; }

        /// <summary>
        /// Pendings are shown by default and all other options start off. A serializer such as
        /// DataContractSerializer does not run this constructor, so options absent from stored data
        /// come back false.
        /// </summary>
        public Level2ViewSettingsModel()
        {
            ShowMoreDecimals = false;
            SelectDestinationOnClick = false;
            SelectSharesOnClick = false;
            ShowDividedby100 = false;
            ShowPendings = true;
        }

        /// <summary>
        /// Builds a fresh instance from the five flag values, so the copy has its own change
        /// notifications and can be edited without touching this one.
        /// </summary>
        public object Clone()
        {
            // A new instance carries the property values but not any subscribers.
            return new Level2ViewSettingsModel
            {
                ShowDividedby100 = ShowDividedby100,
                ShowMoreDecimals = ShowMoreDecimals,
                ShowPendings = ShowPendings,
                SelectSharesOnClick = SelectSharesOnClick,
                SelectDestinationOnClick = SelectDestinationOnClick
            };
        }
    }
}
