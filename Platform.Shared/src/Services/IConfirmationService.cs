using System;

namespace Platform.Shared.Services
{
    /// <summary>
    /// Asks the user to confirm an action.
    /// </summary>
    public interface IConfirmationService
    {
        /// <summary>
        /// True when the user confirms.
        /// </summary>
        bool ShowConfirmationBox(string caption, string text);

        /// <summary>
        /// True when the user confirms sending the order described by the text.
        /// </summary>
        bool ShowOrderConfirmationBox(string text);

        /// <summary>
        /// A confirmation that is shown only when the returned function is called.
        /// </summary>
        Func<bool> CreateConfirmationBox(string caption, string text);
    }
}
