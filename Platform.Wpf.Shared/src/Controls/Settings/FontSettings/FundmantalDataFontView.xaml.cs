/*
 * Code-behind for a font settings view that loads its markup and offers a preview handler which
 * rejects typed text not matching a shared numeric pattern.
 */
namespace Platform.Wpf.Shared.Controls.Settings.FontSettings
{
    /// <summary>
    /// Interaction logic for FundmantalDataFontView.xaml
    /// </summary>
    public partial class FundmantalDataFontView
    {
        #region Constructors

        public FundmantalDataFontView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private void PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs eventArgs)
        {
            // Marking the event handled blocks the input, and the pattern sees only the newly
            // typed chunk rather than the whole field value.
            eventArgs.Handled = !DefaultRegex.NumericRegex.IsMatch(eventArgs.Text);
        }

        #endregion
    }
}
