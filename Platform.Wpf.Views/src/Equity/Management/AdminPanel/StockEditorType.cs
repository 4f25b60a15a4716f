/*
 * Lists which stock list an admin panel editor works on, with None as the default.
 */
namespace Platform.Wpf.Views.Equity.Management.AdminPanel
{
    public enum StockEditorType
    {
        None,
        AllowedStocks,
        RestrictedStocks,
        ShortAllowedStocks,
        ShortRestrictedStocks
    }
}
