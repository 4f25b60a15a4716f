namespace Platform.ViewModels.ViewModels.Management.AccountLinking
{
    /// <summary>
    /// What a linking control's view asks of its view model once it is shown.
    /// </summary>
    public interface IAccountLinkingViewModelWindowsBase
    {
        /// <summary>
        /// Selects the first user when none is selected and shows that user's accounts.
        /// </summary>
        void SetupSelectedUser();
    }
}
