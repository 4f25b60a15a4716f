/*
 * Shows Yes/No dialogs through PlatformMessageBox and returns true only when the user picks Yes.
 * MEF exports it as one shared IConfirmationService. CreateConfirmationBox defers the dialog: it
 * returns a function that shows a new box each time it is invoked.
 */
using Platform.Shared.Services;
using Platform.Wpf.Shared.Controls.PlatformMessageBox;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace Platform.Wpf.Shared.Factories
{
    [Export(typeof(IConfirmationService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PlatformConfirmationService : IConfirmationService
    {
        #region Ctor

        [ImportingConstructor]
        public PlatformConfirmationService()
        {
        }
        #endregion

        #region Interface Functions
        public bool ShowConfirmationBox(string caption, string text)
        {
            // The dialog title comes from the localized confirmation caption resource.
            return PlatformMessageBox.Show(Localization.Properties.Resources.MessageConfirmationCaption,
                text, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }

        public bool ShowOrderConfirmationBox(string text)
        {
            // The order dialog uses the localized ConfirmOrder resource as its title.
            return PlatformMessageBox.Show(Platform.Localization.Properties.Resources.ConfirmOrder, text,
                MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }
        public Func<bool> CreateConfirmationBox(string caption, string text)
        {
            return () => ShowConfirmationBox(caption, text);
        }
        #endregion
    }
}
