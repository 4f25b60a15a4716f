/*
 * Code-behind for a font settings view that loads its markup and supplies a preview handler
 * letting through only typed text matching a shared numeric pattern.
 */
namespace Platform.Wpf.Shared.Controls.Settings.FontSettings
{
    /// <summary>
    /// Interaction logic for FontView.xaml
    /// </summary>
    public partial class FontView
    {
        #region Constructors

        public FontView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private void PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs eventArgs)
        {
            // A handled event stops the text from being inserted, and each typed chunk is judged
            // on its own.
            eventArgs.Handled = !DefaultRegex.NumericRegex.IsMatch(eventArgs.Text);
        }

        #endregion
    }
}
