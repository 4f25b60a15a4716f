/*
 * Holds an account's general settings for binding: each [Reactive] property makes its setter raise
 * ReactiveObject change notifications, so bound views and WhenAnyValue observers see every
 * assignment that changes a value. Values start at their type defaults.
 */
using DradaLix.Shared;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models.AccountInformation
{
    /// <summary>
    /// General settings of a trading account, the same in every market.
    /// </summary>
    public class AccountInfoModel : ReactiveObject
    {
        #region Properties

        [Reactive] public string Name { get; set; }

        [Reactive] public string RiskInfoName { get; set; }

        [Reactive] public int GroupId { get; set; }

        [Reactive] public ContractType ContractType { get; set; }

        [Reactive] public bool IsEnabled { get; set; }

        [Reactive] public bool IsLocked { get; set; }

        [Reactive] public bool IsOvernightsEnabled { get; set; }

        [Reactive] public bool IsDeleted { get; set; }

        [Reactive] public bool UseSmartRoute { get; set; }

        #endregion
    }
}
