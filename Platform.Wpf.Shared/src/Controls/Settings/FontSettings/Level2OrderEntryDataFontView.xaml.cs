/*
 * Code-behind for a font settings view that loads its markup and provides a preview handler which
 * rejects typed text not matching a shared numeric pattern.
 */
namespace Platform.Wpf.Shared.Controls.Settings.FontSettings
{
    /// <summary>
    /// Interaction logic for Level2OrderEntryDataFontView.xaml
    /// </summary>
    public partial class Level2OrderEntryDataFontView
    {
        #region Constructors

        public Level2OrderEntryDataFontView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private void PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs eventArgs)
        {
            // Marking the event handled stops the text being inserted, and only the newly typed
            // chunk is matched, not the value the field would end up holding.
            eventArgs.Handled = !DefaultRegex.NumericRegex.IsMatch(eventArgs.Text);
        }

        #endregion
    }
}
