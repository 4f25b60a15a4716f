/*
 * Code-behind for a font settings view that loads its markup and supplies a preview handler
 * rejecting typed text that fails a shared numeric pattern.
 */
namespace Platform.Wpf.Shared.Controls.Settings.FontSettings
{
    /// <summary>
    /// Interaction logic for HeadersFontView.xaml
    /// </summary>
    public partial class HeadersFontView
    {
        #region Constructors

        public HeadersFontView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private void PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs eventArgs)
        {
            // Setting Handled blocks the input, and only the newly typed chunk is tested, not the
            // full text the field would hold.
            eventArgs.Handled = !DefaultRegex.NumericRegex.IsMatch(eventArgs.Text);
        }

        #endregion
    }
}
