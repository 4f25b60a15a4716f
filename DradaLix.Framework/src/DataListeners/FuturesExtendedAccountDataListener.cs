namespace DradaLix.Framework.DataListeners
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

    /// <summary>
    /// <c>FuturesExtendedAccountDataListener</c> extends <c>BaseDataListener</c>.
    /// Data Listener for futures specific accounts data and updates.
    /// </summary>
    [DradaLixManagementDataListener]
    [Export]
    public sealed class FuturesExtendedAccountDataListener : BaseDataListener
    {
        /// <inheritdoc />
        protected override void FillActionsMap()
        {
        }
    }
}
