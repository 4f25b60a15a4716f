/*
 * Constant grid identifiers that distinguish the Level 2 bid grid from the ask grid.
 */
namespace Platform.Wpf.Views.Equity.Market.Level2
{
    public static class Level2GridUid
    {
        public const string Level2BidGridUid = "BidGrid";
        public const string Level2AskGridUid = "AskGrid";
    }
}
