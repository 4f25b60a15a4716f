/*
 * Declares a management data listener, exported for composition, whose FillActionsMap override
 * adds no entries to its action map.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.DataListeners
{
    [Export, DradaLixManagementDataListener]
    public sealed class CryptoExtendedAccountDataListener : BaseDataListener
    {
        protected override void FillActionsMap()
        {
        }
    }
}
