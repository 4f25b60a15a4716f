/*
 * Code-behind for a font settings view that loads its markup and provides a preview handler which
 * lets through only typed text matching a shared numeric pattern.
 */
namespace Platform.Wpf.Shared.Controls.Settings.FontSettings
{
    /// <summary>
    /// Interaction logic for Level2OrderEntryButtonsFontView.xaml
    /// </summary>
    public partial class Level2OrderEntryButtonsFontView
    {
        #region Constructors

        public Level2OrderEntryButtonsFontView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private void PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs eventArgs)
        {
            // A handled event keeps the text out of the field, and the pattern checks only the
            // newly typed chunk, not the field's resulting contents.
            eventArgs.Handled = !DefaultRegex.NumericRegex.IsMatch(eventArgs.Text);
        }

        #endregion
    }
}
